/*
 * Dialog window for good reviews, opened by the parameterless ShowDialog.
 */
using Planet.Controller.Shared.Windows.DialogWindow;

namespace Planet.Controller.Shared.Windows.RateUsWindow {
    public interface IGoodReviewDialogWindowController : IDialogWindowController {
        void ShowDialog();
    }
}
