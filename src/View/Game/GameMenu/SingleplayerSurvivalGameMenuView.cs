/*
 * Singleplayer survival menu that binds the shared game menu prefab under the game windows path
 * and enables Options and Respawn.
 */
using System;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Planet.View.Game.GameMenu
{
	public class SingleplayerSurvivalGameMenuView : GameMenuView, ISingleplayerSurvivalGameMenuView
	{
		public SingleplayerSurvivalGameMenuView([Resource("Prefabs/View/Game/GameMenu", ScenePath = "UI Root/Game/Windows",
			DontCreateDuplicates = true)] TestableGameObject obj, IUIRootInheritor uiRoot, ILocalizationService localizationService)
			: base(obj, uiRoot, localizationService)
		{
		}

		/// <summary>
		/// Mapped buttons whose flags fall outside this mask stay disabled and get no click
		/// handler.
		/// </summary>
		protected override GameMenuButtonType EnabledButtons
		{
			get { return GameMenuButtonType.Options | GameMenuButtonType.Respawn; }
		}
	}
}
