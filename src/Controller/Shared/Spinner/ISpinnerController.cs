/*
 * A spinner shown for a waiting type, a number of seconds (default 3) and a priority. Close takes
 * a priority, and Interrupted reports the waiting type.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using Planet.Scripts.Enums.View;

namespace Planet.Controller.Shared.Spinner
{
    public interface ISpinnerController : IInteractableViewController
    {
        void Close(SpinnerPriority spinnerPriority = SpinnerPriority.None);
        void Show(WaitingType waitingType = WaitingType.None, long waitingSeconds = 3, SpinnerPriority spinnerPriority = SpinnerPriority.None);
        event Action<WaitingType> Interrupted;
    }
}
