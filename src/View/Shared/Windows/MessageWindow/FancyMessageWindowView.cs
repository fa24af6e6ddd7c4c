/*
 * Message window that moves its title label's top anchor to a fixed 40 when no title is given and
 * back to the prefab value otherwise.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.MessageWindow
{
	public class FancyMessageWindowView : MessageWindowView, IFancyMessageWindowView
	{
		private const int HiddenTopAnchorAbsolute = 40;

		private readonly int _defaultTopAnchorAbsolute;

		public FancyMessageWindowView(
			[Resource("Prefabs/View/Shared/Windows/FancyMessageWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IUIRootInheritor inheritor,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
			// Prefab value of the title's top anchor offset, captured before any SetParameters
			// call changes it.
			_defaultTopAnchorAbsolute = WindowLabel.topAnchor.absolute;
		}

		public override void SetParameters(string windowName, string messageText, string negativeButton = null)
		{
			base.SetParameters(windowName, messageText, negativeButton);
			// e.g. a null or empty windowName sets 40; any other title restores the captured
			// value.
			WindowLabel.topAnchor.absolute = string.IsNullOrEmpty(windowName) ? HiddenTopAnchorAbsolute : _defaultTopAnchorAbsolute;
		}
	}
}
