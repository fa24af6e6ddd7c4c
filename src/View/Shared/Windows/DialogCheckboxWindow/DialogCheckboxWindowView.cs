/*
 * Dialog window with an extra checkbox whose state is read through Value after the dialog closes.
 * SetParameters unchecks the box and sets its label before filling the rest of the dialog, so each
 * call starts from an unchecked box.
 */
using Planet.Service.Localization;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.DialogCheckboxWindow
{
	public class DialogCheckboxWindowView : DialogWindowView, IDialogCheckboxWindowView
	{
		[Specify("Checkbox")]
		private UIToggle _checkbox;

		[Specify("Checkbox/Label")]
		private UILabel _checkboxLabel;

		public DialogCheckboxWindowView(
			[Resource("Prefabs/View/Shared/Windows/DialogCheckboxWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj,
			IUIRootInheritor inheritor,
			ILocalizationService localizationService) : base(obj, inheritor, localizationService)
		{
		}

		public bool Value
		{
			get { return _checkbox.value; }
		}

		public void SetParameters(string windowName, string messageText, string checkboxText, string positiveButton = null, string negativeButton = null)
		{
			_checkbox.value = false;
			_checkboxLabel.text = checkboxText;
			base.SetParameters(windowName, messageText, positiveButton, negativeButton);
		}
	}
}
