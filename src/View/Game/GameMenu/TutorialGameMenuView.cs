/*
 * Tutorial menu that inherits the survival menu but replaces its button mask with Back alone.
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
	public class TutorialGameMenuView : SurvivalGameMenuView, ITutorialGameMenuView
	{
		public TutorialGameMenuView([Resource("Prefabs/View/Game/GameMenu", ScenePath = "UI Root/Game/Windows",
			DontCreateDuplicates = true)] TestableGameObject obj, IUIRootInheritor uiRoot, ILocalizationService localizationService)
			: base(obj, uiRoot, localizationService)
		{
		}

		/// <summary>
		/// Back has no entry in the button map, and the base constructor wires Back and Quit
		/// regardless of this value.
		/// </summary>
		protected override GameMenuButtonType EnabledButtons
		{
			get { return GameMenuButtonType.Back; }
		}
	}
}
