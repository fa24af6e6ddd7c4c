/*
 * Three-button dialog offering three prompts: a crash warning with start and final look radii, a
 * spawn zone change notice flagged by rent availability, and a lost-connection prompt.
 */
using Planet.Controller.Shared.Windows.DialogWindow;

namespace Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow {
    public interface IThreeButtonsDialogWindowController : IDialogWindowController {
        void ShowApplicationCrashedLastTimeDialog(int startLookRadius, int finalLookRadius);
        void ShowChangeInSpawnZoneWithRentableChunksAvailableDialog(bool isRentAvailable);
        void ShowLostConnectionDialog();
    }
}
