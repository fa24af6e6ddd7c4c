/*
 * Drives one reusable two-button modal dialog. Each Show method fills the shared view with a
 * localized header, body and button captions through SetParameters and then calls ShowView; a few
 * also store an argument or switch ads off for that dialog. The view's Closed event, hooked once
 * in the constructor, runs ViewOnClosed, which closes the window on a Positive press, turns ads
 * back on and hands the button to whichever listener is attached. Callers subscribe to Closed or
 * ClosedWithArg before showing, because subscribing to either one drops every listener of both,
 * and subscribing to ClosedWithArg also clears the stored argument.
 */
using System;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.Controller.Shared.Windows.DialogWindow
{
    public class DialogWindowController : ModalViewController, IDialogWindowController
    {
        /// <summary>
        /// The same view instance backs every dialog, so each Show call overwrites whatever texts
        /// the previous dialog set.
        /// </summary>
        private readonly IDialogWindowView _view;
        /// <summary>
        /// Holds the value handed back through ClosedWithArg: the report data from
        /// ShowReportProblemIncorrectEmailDialog or the position from ShowTeleportToChunkDialog.
        /// Other Show methods leave it unchanged, and only subscribing to ClosedWithArg sets it
        /// back to null.
        /// </summary>
        private object _arg;
        /// <summary>
        /// This field and _closedWithArg each hold at most the listener of the last subscription,
        /// because both event accessors clear both fields first.
        /// </summary>
        private Action<WindowButtonType> _closed;
        private Action<WindowButtonType, object> _closedWithArg;
        /// <summary>
        /// Starts true and is set false by the Show methods for deleting the private chat history,
        /// the insufficient-funds message and the wrong parental password; ViewOnClosed sets it
        /// true again when any dialog closes.
        /// </summary>
        private bool _showAds = true;

        public DialogWindowController(
            IViewStack viewStack,
            IDialogWindowView view,
            IModalViewStack modalViewStack,
            IAdsToolsController adsToolsController) : base(viewStack, modalViewStack, adsToolsController, view)
        {
            this._view = view;
            // The handler stays attached for the controller's lifetime, so every button report
            // from the view passes through ViewOnClosed.
            this._view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// Ads are allowed only when the base class allows them and the current dialog has not
        /// switched them off; for example, base true with _showAds false gives false.
        /// </summary>
        protected override bool ShowAds => base.ShowAds && _showAds;

        public event Action<WindowButtonType> Closed
        {
            // Subscribing replaces rather than adds: if A subscribes to ClosedWithArg and B then
            // subscribes here, clearing both fields means only B hears the next close.
            add
            {
                _closedWithArg = null;
                _closed = null;
                _closed += value;
            }
            // The removed delegate is not compared, so any removal clears the listeners of both
            // events.
            remove
            {
                _closed = null;
                _closedWithArg = null;
            }
        }

        public event Action<WindowButtonType, object> ClosedWithArg
        {
            // Besides dropping both listeners, this clears _arg, so ClosedWithArg must be
            // subscribed before calling a Show method that stores an argument; a listener
            // subscribed afterwards receives null.
            add
            {
                _closed = null;
                _closedWithArg = null;
                _arg = null;
                _closedWithArg += value;
            }
            // As with Closed, removal clears both events regardless of the delegate passed.
            remove
            {
                _closed = null;
                _closedWithArg = null;
            }
        }

        public void ShowBannedUserErrorDialog(long minutes, long seconds)
        {
            // minutes and seconds fill the first and second placeholders of the banned-user text,
            // in that order.
            this._view.SetParameters(
                LangResources.Errors.Error, string.Format(LangResources.ActionErrors.BannedUser, minutes, seconds),
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowCancelFriendshipDialog()
        {
            this._view.SetParameters(LangResources.Friendship.WindowName,
                LangResources.Friendship.CancelFriendshipConfirmation, LangResources.Common.Yes, LangResources.Common.No);
            ShowView();
        }

        public void ShowChunksWillExpireSoonDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.ChunkRent.ChunksWillExpireSoonDialog,
                LangResources.Windows.Review, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowDeleteOwnedRoomDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.OwnedRooms.DeleteRoom, LangResources.Common.Yes,
                LangResources.Common.No);
            ShowView();
        }

        public void ShowDeletePrivateChatHistory()
        {
            // Ads stay off for this dialog until ViewOnClosed resets the flag.
            _showAds = false;
            this._view.SetParameters(LangResources.ParentalControl.Name,
                LangResources.Friendship.DeletePrivateChatHistory, LangResources.Common.Yes, LangResources.Common.No);
            ShowView();
        }

        public void ShowDeleteSavedGameDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.SinglePlayer.DeleteWorld, LangResources.Common.Yes,
                LangResources.Common.No);
            ShowView();
        }

        public void ShowDeviceBannedErrorDialog()
        {
            // The error dialogs for device banned, double login, internal server, invalid device
            // id, invalid request, permanent ban and removed user share the Error header and the
            // Ok and Quit captions, and differ only in the body text.
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.DeviceBanned,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowDoubleLoginErrorDialog()
        {
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.DoubleLogin,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowExpiredChunksDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.ChunkRent.ExpiredChunksDialog, LangResources.Windows.Review,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowInsufficientFundsDialog(long amountLack)
        {
            // amountLack is formatted into the coins-shortage text, and the first caption is Get
            // Coins rather than a plain confirmation.
            this._view.SetParameters(
                LangResources.Messages.Warning, string.Format(LangResources.ChunkRent.NotEnoughCoinsIOS, amountLack),
                LangResources.Store.GetCoins, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowInsufficientFundsMessage()
        {
            // The flag is set before ShowView, as in the other ad-free dialogs, so it is already
            // false when the window is shown.
            _showAds = false;
            this._view.SetParameters(
                LangResources.Errors.Error, LangResources.Store.InsufficientFunds, LangResources.Store.BuyCoins,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowInternalServerErrorDialog()
        {
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InternalServer,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowInvalidDeviceIdErrorDialog()
        {
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InvalidDeviceId,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowInvalidRequestDialog()
        {
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InvalidRequest,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowInviteFriendsWithoutFacebookDialog()
        {
            this._view.SetParameters(LangResources.Messages.FacebookLogin,
                LangResources.Messages.InviteFriendsWithoutLoginMessage, LangResources.Messages.Login,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowLikeRoomDialog()
        {
            // The body is empty, so the header alone asks the question.
            this._view.SetParameters(LangResources.OwnedRooms.Like, string.Empty, LangResources.Common.Yes,
                LangResources.Common.No);
            ShowView();
        }

        public void ShowNicknameCorrectedDialog(string oldNickname, string newNickname)
        {
            // oldNickname and newNickname fill the first and second placeholders, in that order.
            this._view.SetParameters(LangResources.Messages.Warning,
                string.Format(LangResources.MainMenu.NicknameCorrected, oldNickname, newNickname),
                LangResources.Windows.Ok, LangResources.MainMenu.Change);
            ShowView();
        }

        public void ShowOfflineModeNoConnectionDialog()
        {
            // Cancel takes the first button slot and Reconnect the second, the reverse of the
            // confirm-first order most dialogs here use, so the listener's handling of each button
            // must follow this order.
            this._view.SetParameters(
                LangResources.Errors.Error, LangResources.Errors.ErrorConnection, LangResources.Windows.Cancel, LangResources.Common.Reconnect);
            ShowView();
        }

        public void ShowOptionsRestoreDefaultsDialogWindow()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.Options.RestoreDefaults, LangResources.Windows.Ok,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowOverwriteSavedGameDialog(string worldName)
        {
            // worldName is only formatted into the message; nothing about the world is stored for
            // the listener.
            this._view.SetParameters(LangResources.Messages.Warning,
                string.Format(LangResources.SinglePlayer.OverwriteWorldConfirm, worldName), LangResources.Common.Yes,
                LangResources.Common.No);
            ShowView();
        }

        public void ShowPermanentlyBannedUserErrorDialog()
        {
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.PermanentlyBannedUser,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowPortalActivateConfirmationDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.Messages.PortalUse, LangResources.Windows.Ok,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowPrivateChunkRestrictionOnTeleport()
        {
            this._view.SetParameters(
                LangResources.Common.Teleport, LangResources.Messages.PrivateChunksRestrictionOnTeleport,
                LangResources.ChunkRent.ShowDirection, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowProblemReportConfirm()
        {
            // As in the like dialog the body is empty; ContactSupport is the first caption and Ok
            // the second.
            this._view.SetParameters(LangResources.Messages.ConfirmProblemReport, string.Empty,
                LangResources.Windows.ContactSupport, LangResources.Windows.Ok);
            ShowView();
        }

        public void ShowQuitGameDialog()
        {
            this._view.SetParameters(
                LangResources.MainMenu.Quit, LangResources.MainMenu.ExitConfirmation, LangResources.Windows.Ok, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowRecordingVideoWithoutFacebookDialog()
        {
            this._view.SetParameters(LangResources.Messages.RecordVideo,
                LangResources.Messages.RecordingVideoWithoutLoginMessage, LangResources.Messages.Login,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowRemoveAllExpiredChunksDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.ChunkRent.RemoveAllExpiredChunks,
                LangResources.Windows.Ok, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowRemoveExpiredChunksDialog(int x, int z)
        {
            // x and z fill the first and second placeholders of the removal text.
            this._view.SetParameters(LangResources.Messages.Warning, string.Format(LangResources.ChunkRent.RemoveExpiredChunks, x, z),
                LangResources.Windows.Ok, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowRentChunksQuestion(int count)
        {
            // count fills the placeholder of the confirmation text, for example 3 when three
            // chunks are about to be rented.
            this._view.SetParameters(
                LangResources.ChunkRent.RentChunk, string.Format(LangResources.Messages.ConfirmChunksRent, count),
                LangResources.Common.Yes, LangResources.Common.No);
            ShowView();
        }

        public void ShowReportProblemIncorrectEmailDialog(Couple<string, string> reportData)
        {
            // The report data is kept so a ClosedWithArg listener gets the same pair back together
            // with the pressed button.
            this._arg = reportData;
            // The header depends on First: when it is null or empty, the without-email header is
            // used, and any other value such as abc picks the incorrect-email header; the body and
            // captions are the same either way.
            this._view.SetParameters(string.IsNullOrEmpty(reportData.First)
                    ? LangResources.Messages.SendReportWithoutEmailTitle
                    : LangResources.Messages.SendReportWithIncorrectEmailTitle,
                LangResources.Messages.SendReportWithoutEmail, LangResources.Messages.SendAnyway,
                LangResources.Windows.EditMail);
            ShowView();
        }

        public void ShowRespawnDialog(string coordinate)
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, string.Format(LangResources.Messages.Respawn, coordinate),
                LangResources.Common.Yes, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowShareScreenshotWithoutFacebookDialog()
        {
            this._view.SetParameters(LangResources.Messages.ShareScreenshot,
                LangResources.Messages.ShareScreenshotWithoutLoginMessage, LangResources.Messages.Login,
                LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowSingleplayerRespawnDialog(string coordinate)
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, string.Format(LangResources.Messages.SingleplayerRespawn, coordinate),
                LangResources.Common.Yes, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowSkipTutorialDialog()
        {
            this._view.SetParameters(LangResources.Tutorial.Skip, LangResources.Tutorial.SkipConfirmation,
                LangResources.Common.Yes, LangResources.Common.No);
            ShowView();
        }

        public void ShowSuccessfulChunkRentDialog()
        {
            this._view.SetParameters(
                LangResources.ChunkRent.RentChunk, LangResources.ChunkRent.SuccessfullChunkRent,
                LangResources.ChunkRent.StartBuilding, LangResources.Windows.Ok);
            ShowView();
        }

        public void ShowTeleportToChunkDialog(Vector2i position, string chunkAlias)
        {
            this._view.SetParameters(LangResources.Common.Teleport,
                string.Format(LangResources.ChunkRent.TeleportToChunk, chunkAlias), LangResources.Common.Yes,
                LangResources.Windows.Cancel);
            // Only the alias reaches the text; the position is stored as the ClosedWithArg
            // argument, and it is set before ShowView so it is in place before any button can be
            // pressed.
            this._arg = position;
            ShowView();
        }

        public void ShowTeleportToFriendDialog()
        {
            this._view.SetParameters(LangResources.Common.Teleport, LangResources.Friendship.TeleportToFriend,
                LangResources.Common.Yes, LangResources.Common.No);
            ShowView();
        }

        public void ShowUserRemovedErrorDialog()
        {
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.UserRemoved,
                LangResources.Windows.Ok, LangResources.MainMenu.Quit);
            ShowView();
        }

        public void ShowWrongAuthPasswordDialog()
        {
            this._view.SetParameters(
                LangResources.Messages.Warning, LangResources.MainMenu.WrongPasswordMessage,
                LangResources.MainMenu.ResetPasswordButton, LangResources.Windows.Cancel);
            ShowView();
        }

        public void ShowWrongParentalPassword()
        {
            // Ads are turned off as in the other parental-control dialogs, and Recover and Retry
            // replace the usual confirm and cancel pair.
            _showAds = false;
            this._view.SetParameters(LangResources.Errors.Error, LangResources.ParentalControl.WrongPassword,
                LangResources.Windows.Recover, LangResources.Windows.Retry);
            ShowView();
        }

        /// <summary>
        /// A Positive press closes the window here; Negative has already closed it as an Escape,
        /// and the three-button dialog closes on Neutral itself. The ads flag is reset before listeners run,
        /// so a dialog a listener opens next starts with ads allowed unless its own Show method
        /// turns them off.
        /// </summary>
        protected virtual void ViewOnClosed(WindowButtonType windowButtonType)
        {
            // Only a Positive press is closed from here.
            if (windowButtonType == WindowButtonType.Positive)
            {
                Close(false);
            }

            _showAds = true;
            OnClosed(windowButtonType);
        }

        protected virtual void OnClosed(WindowButtonType windowButtonType)
        {
            // The listeners and argument are copied before any call, so a listener that subscribes
            // anew or shows another dialog does not change what this close delivers. For example,
            // a Closed listener that subscribes to ClosedWithArg nulls the fields and _arg, yet
            // the copies made here are the ones invoked.
            var closed = _closed;
            var closedWithArg = _closedWithArg;
            var arg = _arg;
            // Closed runs before ClosedWithArg; because each subscription clears the other event,
            // usually only one of them is set.
            closed?.Invoke(windowButtonType);
            closedWithArg?.Invoke(windowButtonType, arg);
        }
    }
}
