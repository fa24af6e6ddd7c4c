/*
 * Shows three-button dialogs for a crash warning, a spawn-zone build notice and a lost connection.
 * Each one sets texts and a button configuration on the view before showing it. On close, Neutral
 * is closed here before the inherited dialog handling runs for every button.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Tools;
using Planet.View;
using Planet.View.Shared.Windows.ThreeButtonDialogWindow;

namespace Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow
{
    public class ThreeButtonsDialogWindowController : DialogWindowController, IThreeButtonsDialogWindowController
    {
        private readonly IThreeButtonsDialogWindowView _view;

        public ThreeButtonsDialogWindowController(IViewStack viewStack, IThreeButtonsDialogWindowView view, IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        public void ShowApplicationCrashedLastTimeDialog(int startLookRadius, int finalLookRadius)
        {
            // Both radii go into the localized message, the start radius first and then the final
            // one.
            _view.SetParameters(Messages.ApplicationCrashedWarning, string.Format(Messages.ReducingChunkLoadRadius, startLookRadius, finalLookRadius),
                Planet.Enums.LangResources.Windows.Change, Common.Reconnect, Planet.Enums.LangResources.Windows.Ok);
            _view.SetConfiguration(ThreeButtonsDialogWindowView.Configuration.NeutralButton);
            ShowView();
        }

        public void ShowChangeInSpawnZoneWithRentableChunksAvailableDialog(bool isRentAvailable)
        {
            _view.SetParameters(ChunkRent.SpawnZoneBuild, string.Empty,
                isRentAvailable ? ChunkRent.RentChunk : Common.TeleportToFreeChunk,
                Planet.Enums.LangResources.Windows.Later, Common.TeleportToFreeChunk);
            // Without rent, the third button falls back to the teleport text, and only the
            // NeutralButton configuration is used.
            _view.SetConfiguration(isRentAvailable ? ThreeButtonsDialogWindowView.Configuration.All : ThreeButtonsDialogWindowView.Configuration.NeutralButton);
            ShowView();
        }

        public void ShowLostConnectionDialog()
        {
            SLogger.LogToReport(SLogger.LogComponents.GUI, "ShowLostConnectionDialog");
            _view.SetParameters(Errors.Error, Errors.ErrorConnection2,
                Common.Reconnect, Common.Offline, Common.StartSurvival);
            // All buttons appear only when the build is not creative-only and the device counts as
            // powerful enough for single player; otherwise the NeutralButton configuration is
            // used.
            _view.SetConfiguration(!Constants.IsCreativeOnlyBuild && DeviceInfo.IsPowerfulForSingleplayer ? ThreeButtonsDialogWindowView.Configuration.All : ThreeButtonsDialogWindowView.Configuration.NeutralButton);
            ShowView();
        }


        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            // Neutral closes the window here, ahead of the base handler that runs for every
            // button.
            if (windowButtonType == WindowButtonType.Neutral)
            {
                Close(false);
            }
            base.ViewOnClosed(windowButtonType);
        }
    }
}
