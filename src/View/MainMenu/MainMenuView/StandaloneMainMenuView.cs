/*
 * Desktop variant of the main menu that disables the Facebook login, logout and invite buttons and
 * enables a controls button that reports ControlsHelp. The version label's left edge is anchored
 * to that button, and its caption is set after the base captions on each localization update.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Options;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Factory;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.UIRootInheritor;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using LangResources = Planet.Enums.LangResources;

namespace Planet.View.MainMenu.MainMenuView
{
	internal class StandaloneMainMenuView : MainMenuView
	{
#pragma warning disable 649
		[Specify("Buttons/Controls")]
		private UIButtonAdv _controlsButton;
#pragma warning restore 649

		public StandaloneMainMenuView(
			[Resource("Prefabs/View/MainMenu/MainMenu", ScenePath = "UI Root/MainMenu")]
			TestableGameObject obj, IUIRootInheritor uiRootInheritor, IOptions options,
			IPoolableFactory<IStringDropDownItem> dropDownItemFactory,ILocalizationService localizationService)
			: base(obj, uiRootInheritor, options, dropDownItemFactory, localizationService)
		{
			// Runs after the base constructor, so these Enabled settings override whatever state
			// the base left; the invite button was already hidden there.
			FBLoginButton.Enabled = false;
			LogOutButton.Enabled = false;

			InviteButton.Enabled = false;
			_controlsButton.Enabled = true;

			_controlsButton.Clicked += () => OnButtonClicked(MainMenuButtonType.ControlsHelp);
			VersionLabel.leftAnchor.target = _controlsButton.Background.cachedTransform;
		}

		protected override void UpdateLocalization()
		{
			base.UpdateLocalization();

			_controlsButton.Label.text = LangResources.Options.Controls;
		}
	}
}
