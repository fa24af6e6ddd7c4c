/*
 * A dialog that closes with an int and a Gender value.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;

namespace Planet.Controller.GenderAgeSelection
{
    public interface IGenderAgeSelectionWindowController : IDialogWindowController
    {
        event Action<int, Gender> Closed;
    }
}
