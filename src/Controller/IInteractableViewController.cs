using System;

namespace Planet.Controller
{
    /// <summary>
    /// A window controller kept on a view stack: it can be hidden without closing, is told when a
    /// modal window opens or closes over it, and reports when it closes.
    /// </summary>
    public interface IInteractableViewController : IViewController
    {
        event Action Closed;

        void Hide();

        void OnModalWindowClosed();

        void OnModalWindowShown();

        void ShowView(bool nonStackable);
    }
}
