/*
 * Declares the modal message window as a catalogue of one-call notices: each Show method opens the
 * window for one situation, and some of them fill in a name, a count, a range or a coin amount
 * from their arguments. Closing is reported through ClosedWithArg, and its argument is typed
 * object. Other interfaces, such as the fancy message window, extend this list rather than replace
 * it.
 */
using Planet.Enums.View;
using Planet.Service.Rewards;
using System;

namespace Planet.Controller.Shared.Windows.MessageWindow {
    public interface IMessageWindowController : IModalBaseViewController {
        /// <summary>
        /// The argument is typed object, so the compiler checks nothing about what a handler
        /// receives. Any cast in a handler has to match what the implementation passes.
        /// </summary>
        event Action<object> ClosedWithArg;
        void ShowAlreadyPurchased();
        /// <summary>
        /// Takes two radii as ints. IThreeButtonsDialogWindowController offers a dialog form of
        /// this crash notice that takes the same pair of values.
        /// </summary>
        void ShowApplicationCrashedLastTimeWarning(int startRadius, int finalRadius);
        void ShowBadRequestMessage();
        void ShowBadWordErrorMessage();
        void ShowCantChangeTitleExpiredChunk();
        void ShowCantRemoveNonExpiredChunkMessage();
        void ShowChunkTitleTooLongMessage();
        void ShowConfirmationCodeSentMessage();
        void ShowDeferredPurchaseProcessed(string name);
        void ShowEmptyNameErrorMessage();
        void ShowEnterRoomFailedErrorMessage();
        void ShowForbiddenRentZoneError();
        void ShowHowToGetBonusMessage(bool loggedInViaFacebook);
        void ShowIllegalSymbolErrorMessage(char illegalSymbolPosition);
        void ShowInsufficientFundsErrorMessage();
        void ShowInsufficientFundsMessage();
        void ShowInternalServerErrorMessage();
        void ShowInternalServerOnMoveInventoryActionMessage();
        void ShowInvalidConfirmationCodeMessage();
        void ShowInvalidNicknameErrorMessage();
        void ShowInvalidUsernameLengthErrorMessage();
        void ShowInventoryConstraintViolationMessage();
        void ShowInventoryIsFullMessage();
        void ShowIOSDeferredPurchaseFailed(string name);
        void ShowIOSDeferredPurchaseSucceeded(string name);
        void ShowIOSPurchaseDeferredMessage(string name);
        void ShowLicenseVerificationFailed();
        void ShowNewPasswordSentMessage();
        void ShowNicknameAlreadyInUseErrorMessage();
        void ShowNonRentableRestrictionError();
        /// <summary>
        /// This overload takes the available inventory space as an int. The overload that follows
        /// shows the same notice without a number.
        /// </summary>
        void ShowNotEnoughInventorySpaceMessage(int availableInventorySpace);
        void ShowNotEnoughInventorySpaceMessage();
        /// <summary>
        /// Takes both ends of a length range as ints. Nothing in the signature enforces that from
        /// is no greater than to.
        /// </summary>
        void ShowPasswordIsShortMessage(int from, int to);
        void ShowPasswordMismatchMessage();
        void ShowPasswordRecoveryEmailIsEmptyMessage();
        void ShowPrivateChunkRestrictionError();
        void ShowPurchaseLimitReachedError();
        void ShowRemotePortalIsDisabledMessage();
        void ShowRestoreSessionErrorMessage();
        /// <summary>
        /// The reason is typed as RewardService.FailReason, which ties this interface to the reward
        /// service's namespace.
        /// </summary>
        void ShowRewardFailedMessage(RewardService.FailReason actionError);
        /// <summary>
        /// coins is a long, matching the long used for prices and costs in the store interfaces.
        /// </summary>
        void ShowRewardSucceededMessage(long coins);
        void ShowSelectRentChunksMessage();
        void ShowSendEmailFailedMessage();
        /// <summary>
        /// Takes the message text itself instead of choosing the text from the situation.
        /// </summary>
        void ShowServerMessage(string message);
        void ShowServerPurchaseError();
        void ShowSpawnZoneRentRestrictionError();
        void ShowStoreError();
        void ShowStorePurchaseError();
        void ShowSuccessfullChunkRentMessage();
        void ShowTeleportErrorMessage();
        void ShowTooManyRequestsErrorDialog();
        void ShowTutorialGreetings();
        void ShowWrongEmailFormatMessage();
        void ShowWrongParentalPassword();
        void ShowEmptyWorldName();
        void ShowEnglishOnlyCharacters();
        void ShowContainsSpecialCharacters();
        void ShowCheckEmailMessage();
        void ShowInvalidPasswordErrorMessage();
        void ShowEmailNotConfirmedErrorMessage();
        void ShowBadCredentialsMessage();
        void ShowInvalidRequestErrorMessage();
        void ShowSuccessfulChangePasswordMessage();
        void ShowEmailAlreadyRegisterMessage();
        void ShowIsRoomAccessibleMessage();
        void ShowRoomLimitExceededMessage();
        void ShowInvalidRoomNameMessage();
    }
}
