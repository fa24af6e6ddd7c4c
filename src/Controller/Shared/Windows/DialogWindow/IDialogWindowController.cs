/*
 * Declares one dialog window that shows many fixed messages, one Show method per case: bans, login
 * errors, funds, chunk rental and expiry, teleports, saved games, reports and passwords. A few
 * take arguments such as minutes and seconds, an amount, names, coordinates or a chunk position.
 * Results come back through Closed with the button type, or ClosedWithArg with an extra object.
 */
using System;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Controller.Shared.Windows.DialogWindow
{
    public interface IDialogWindowController : IModalBaseViewController
    {
        event Action<WindowButtonType> Closed;
        /// <summary>
        /// Adds an object argument to the button type, for dialogs whose result carries data.
        /// </summary>
        event Action<WindowButtonType, object> ClosedWithArg;
        void ShowBannedUserErrorDialog(long minutes, long seconds);
        void ShowCancelFriendshipDialog();
        void ShowChunksWillExpireSoonDialog();

        void ShowDeleteOwnedRoomDialog();
        void ShowDeletePrivateChatHistory();
        void ShowDeleteSavedGameDialog();
        void ShowDeviceBannedErrorDialog();
        void ShowDoubleLoginErrorDialog();
        void ShowExpiredChunksDialog();

        /// <summary>
        /// Takes the missing amount as a long; the overload-free message variant below takes none.
        /// </summary>
        void ShowInsufficientFundsDialog(long amountLack);
        void ShowInsufficientFundsMessage();

        void ShowInternalServerErrorDialog();
        void ShowInvalidDeviceIdErrorDialog();
        void ShowInvalidRequestDialog();
        void ShowInviteFriendsWithoutFacebookDialog();
        void ShowLikeRoomDialog();
        void ShowNicknameCorrectedDialog(string oldNickname, string newNickname);

        void ShowOfflineModeNoConnectionDialog();

        void ShowOptionsRestoreDefaultsDialogWindow();

        void ShowOverwriteSavedGameDialog(string worldName);
        void ShowPermanentlyBannedUserErrorDialog();
        void ShowPortalActivateConfirmationDialog();
        void ShowPrivateChunkRestrictionOnTeleport();
        void ShowProblemReportConfirm ();

        void ShowQuitGameDialog();
        void ShowRecordingVideoWithoutFacebookDialog();
        void ShowRemoveAllExpiredChunksDialog();


        /// <summary>
        /// Takes the chunk's x and z as ints instead of a Vector2i.
        /// </summary>
        void ShowRemoveExpiredChunksDialog(int x, int z);
        void ShowRentChunksQuestion(int count);
        /// <summary>
        /// Takes a Couple of two strings holding the report data.
        /// </summary>
        void ShowReportProblemIncorrectEmailDialog (Couple<string, string> reportData);


        /// <summary>
        /// The coordinate arrives as a preformatted string, as in ShowSingleplayerRespawnDialog.
        /// </summary>
        void ShowRespawnDialog(string coordinate);

        void ShowShareScreenshotWithoutFacebookDialog();

        void ShowSingleplayerRespawnDialog(string coordinate);
        void ShowSkipTutorialDialog();
        void ShowSuccessfulChunkRentDialog();
        /// <summary>
        /// Takes a chunk position and an alias string.
        /// </summary>
        void ShowTeleportToChunkDialog(Vector2i position, string chunkAlias);
        void ShowTeleportToFriendDialog();
        void ShowUserRemovedErrorDialog();
        void ShowWrongAuthPasswordDialog();
        void ShowWrongParentalPassword();
    }
}
