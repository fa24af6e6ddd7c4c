/*
 * Singleplayer creative menu that binds the shared game menu prefab under the game windows path
 * and narrows the enabled buttons to Options.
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
	public class SingleplayerCreativeGameMenuView : CreativeGameMenuView, ISingleplayerCreativeGameMenuView
	{
		public SingleplayerCreativeGameMenuView([Resource("Prefabs/View/Game/GameMenu", ScenePath = "UI Root/Game/Windows",
			DontCreateDuplicates = true)] TestableGameObject obj, IUIRootInheritor uiRoot, ILocalizationService localizationService)
			: base(obj, uiRoot, localizationService)
		{
		}

		/// <summary>
		/// Of the mapped buttons, only those whose flags Options contains are enabled; Back and
		/// Quit are wired by the base regardless.
		/// </summary>
		protected override GameMenuButtonType EnabledButtons
		{
			get { return GameMenuButtonType.Options; }
		}
	}
}
