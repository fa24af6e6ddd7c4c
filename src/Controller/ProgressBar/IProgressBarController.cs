/*
 * A progress bar set absolutely through SetProgress or the property, or relatively through
 * ChangeProgress with a difference.
 */
using Planet.Controller.Shared.Windows.DialogWindow;

namespace Planet.Controller.ProgressBar
{
    public interface IProgressBarController : IInteractableViewController
    {
        void Show();
        void SetProgress(int value);
        void ChangeProgress(int diff);
        int ProgressBarValue { get; set; }
        void ProcessEscapePress(bool state);
        /// <summary>
        /// value defaults to true.
        /// </summary>
        void EnableBackButton(bool value = true);
    }
}
