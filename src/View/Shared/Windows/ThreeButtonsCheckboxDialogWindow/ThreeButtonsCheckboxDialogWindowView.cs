/*
 * Extends the three-button dialog with a checkbox and exposes the checkbox's toggle state through
 * Value. SetConfiguration shows or hides the checkbox from the Checkbox flag, then lets the base
 * apply the remaining flags. SetParameters forwards the texts to the base and then sets the
 * checkbox caption.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;
using Planet.View.UIRootInheritor;

using UnityEngine;

using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.Windows.ThreeButtonsCheckboxDialogWindow
{
    internal class ThreeButtonsCheckboxDialogWindowView : ThreeButtonsDialogWindowView, IThreeButtonsCheckboxDialogWindowView
    {
        [Specify("Checkbox")]
        private UIToggle _checkbox;

        [Specify("Checkbox/Label")]
        private UILabel _checkboxLabel;

        public ThreeButtonsCheckboxDialogWindowView([Resource("Prefabs/View/Shared/Windows/ThreeButtonsCheckboxDialogWindow", ScenePath = "UI Root/ModalWindowsPanel")] TestableGameObject obj, IUIRootInheritor inheritor, ILocalizationService localizationService) : base(obj, inheritor, localizationService) { }

        public bool Value { get { return _checkbox.value; } }

        public override void SetConfiguration(Configuration configuration)
        {
            // The checkbox is visible only when the Checkbox bit is set; all other bits are left
            // for the base to interpret.
            _checkbox.gameObject.SetActive((configuration & Configuration.Checkbox) != 0);
            base.SetConfiguration(configuration);
        }

        public void SetParameters(string windowName,string messageText, string checkboxText = "", string positiveButton = null, string negativeButton = null, string neutralButton = null)
        {
            // Only a null negative label falls back to the localized Cancel text; an empty string
            // is passed through unchanged.
            base.SetParameters(windowName, messageText, positiveButton, negativeButton ?? LangResources.Windows.Cancel, neutralButton);
            _checkboxLabel.text = checkboxText;
        }
    }
}
