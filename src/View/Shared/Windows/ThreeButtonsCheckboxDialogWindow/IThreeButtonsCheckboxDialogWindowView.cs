/*
 * Internal three-button dialog that adds a bool Value to the inherited configuration and button
 * texts.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.ThreeButtonsCheckboxDialogWindow
{
    interface IThreeButtonsCheckboxDialogWindowView : IThreeButtonsDialogWindowView
    {
        bool Value { get; }
    }
}
