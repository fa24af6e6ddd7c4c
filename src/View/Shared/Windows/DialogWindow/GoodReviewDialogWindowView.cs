/*
 * Dialog window whose blocking-collider handler is empty, so a click outside the window does not
 * close it; its buttons and keys still do.
 */
using Planet.Service.Localization;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.DialogWindow
{
	public class GoodReviewDialogWindowView : DialogWindowView, IGoodReviewDialogWindowView
	{
		public GoodReviewDialogWindowView(
			[Resource("Prefabs/View/Shared/Windows/GoodReviewDialogWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IUIRootInheritor inheritor,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
		}

		protected override void BlockingColliderOnClick()
		{
		}
	}
}
