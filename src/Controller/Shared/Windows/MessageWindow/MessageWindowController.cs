/*
 * Shows a single modal message window that is reused for many short notices. Each Show method
 * picks a localized title and message, sometimes formatting in values or passing a third text, and
 * then calls ShowView; a subset passes true. The reward and wrong-parental-password messages clear
 * a local ad flag, which OnClosed restores; ShowAds combines that flag with the base setting.
 * Closing invokes at most one handler, registered through either Closed or ClosedWithArg.
 * Subscribing to either event discards the other's handler and the stored argument, so the most
 * recent subscription wins.
 */
using System;
using Planet.Enums;
using Planet.Model.View.Windows;
using Planet.Service.Rewards;
using Planet.Service.Tools;
using Planet.View;
using Planet.View.Shared.Windows.MessageWindow;

namespace Planet.Controller.Shared.Windows.MessageWindow {
    public class MessageWindowController : ModalViewController, IMessageWindowController {
        private readonly IMessageWindowView _view;
        private readonly IToolsService _toolsService;
        /// <summary>
        /// The argument handed to ClosedWithArg handlers. It is reset to null whenever either event
        /// gains a subscriber.
        /// </summary>
        private Object _arg;
        /// <summary>
        /// Cleared only by the reward and wrong-parental-password methods and restored to true only
        /// in OnClosed.
        /// </summary>
        private bool _showAds = true;
        /// <summary>
        /// After any subscription, at most one of these two handler fields is non-null, because
        /// both event accessors clear both fields first.
        /// </summary>
        private Action _closed;
        private Action<Object> _closedWithArg;

        public MessageWindowController(IViewStack viewStack, IModalViewStack modalViewStack, IMessageWindowView view,
                                       IToolsService toolsService, Planet.Controller.Shared.AdsTools.IAdsToolsController adsToolsController)
            : base(viewStack, modalViewStack, adsToolsController, view) {
            _view = view;
            _toolsService = toolsService;
        }

        /// <summary>
        /// Ads require both the base condition and this controller's flag.
        /// </summary>
        protected override Boolean ShowAds {
            get { return base.ShowAds && _showAds; }
        }

        /// <summary>
        /// Shows the already-purchased error under the Store title. Like most methods here, it
        /// displays right after setting the text.
        /// </summary>
        public void ShowAlreadyPurchased() {
            _view.SetParameters(LangResources.Store.Name, LangResources.Errors.AlreadyPurchased);
            ShowView();
        }

        /// <summary>
        /// Formats both radius values into the warning in argument order: startRadius fills the
        /// first placeholder and finalRadius the second.
        /// </summary>
        public void ShowApplicationCrashedLastTimeWarning(Int32 startRadius, Int32 finalRadius) {
            _view.SetParameters(LangResources.Messages.ApplicationCrashedWarning,
                                String.Format(LangResources.Messages.ReducingChunkLoadRadius, startRadius, finalRadius));

            ShowView();
        }

        /// <summary>
        /// Shows the subscribed-chunks limit text under the Error title.
        /// </summary>
        public void ShowBadRequestMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.SubscribedChunksLimitReached);
            ShowView();
        }

        public void ShowBadWordErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.ErrorLoginBadWord);
            ShowView();
        }

        /// <summary>
        /// The chunk-rent warnings use the Warning title and ShowView(true), as do the server,
        /// teleport, bonus and restore-session messages.
        /// </summary>
        public void ShowCantChangeTitleExpiredChunk() {
            _view.SetParameters(LangResources.Messages.Warning, LangResources.ChunkRent.CantChangeTitleExpiredChunk);
            ShowView(true);
        }

        public void ShowCantRemoveNonExpiredChunkMessage() {
            _view.SetParameters(LangResources.Messages.Warning, LangResources.ChunkRent.CantRemoveNonExpiredChunk);
            ShowView(true);
        }

        public void ShowChunkTitleTooLongMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.ChunkTitleTooLong);
            ShowView();
        }

        /// <summary>
        /// Parental-control notices all share the ParentalControl name as their title.
        /// </summary>
        public void ShowConfirmationCodeSentMessage() {
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.ConfirmationCodeSent);
            ShowView();
        }

        /// <summary>
        /// Formats the product name into the deferred-purchase text.
        /// </summary>
        public void ShowDeferredPurchaseProcessed(String name) {
            _view.SetParameters(LangResources.Store.Name, String.Format(LangResources.Messages.DeferredPurchaseProcessed, name));
            ShowView();
        }

        public void ShowEmptyNameErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Messages.EnterNameLabel);
            ShowView();
        }

        public void ShowEnterRoomFailedErrorMessage(){
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.EnterRoomFailed);
            ShowView();
        }

        public void ShowEmptyWorldName() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.PleaseEnterWorldName);
            ShowView();
        }

        /// <summary>
        /// Name, world-name and character-set validation messages differ only in their resource and
        /// take no arguments.
        /// </summary>
        public void ShowEnglishOnlyCharacters() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.EnglishOnly);
            ShowView();
        }

        public void ShowContainsSpecialCharacters() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.SpecialCharacter);
            ShowView();
        }

        public void ShowForbiddenRentZoneError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.ForbiddenRentZone);
            ShowView();
        }

        /// <summary>
        /// Starts from the bonus help text. When the player did not log in via Facebook, it appends
        /// a space and the Facebook login hint. The title is the Error resource either way.
        /// </summary>
        public void ShowHowToGetBonusMessage(Boolean loggedInViaFacebook) {
            var text = new System.Text.StringBuilder(LangResources.Store.HowToGetBonus);

            if (!loggedInViaFacebook) {
                text.AppendFormat(" {0}", LangResources.Store.LoginViaFacebook);
            }

            _view.SetParameters(LangResources.Errors.Error, text.ToString());

            ShowView(true);
        }

        /// <summary>
        /// The character itself fills the message placeholder, so illegalSymbolIndex carries a
        /// symbol value.
        /// </summary>
        public void ShowIllegalSymbolErrorMessage(Char illegalSymbolIndex) {
            _view.SetParameters(LangResources.Errors.Error,
                                String.Format(LangResources.Errors.ErrorLoginIllegalSymbol, illegalSymbolIndex));

            ShowView();
        }

        /// <summary>
        /// There are two insufficient-funds variants. This one shows the action-error text with a
        /// plain ShowView, while the next shows the store text with ShowView(true).
        /// </summary>
        public void ShowInsufficientFundsErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InsufficientFunds);
            ShowView();
        }

        public void ShowInsufficientFundsMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Store.InsufficientFunds);
            ShowView(true);
        }

        public void ShowInternalServerErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InternalServer);
            ShowView();
        }

        public void ShowInternalServerOnMoveInventoryActionMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InternalServerOnMoveInventoryAction);
            ShowView();
        }

        public void ShowInvalidConfirmationCodeMessage() {
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.ConfirmationCodeIsInvalid);
            ShowView();
        }

        /// <summary>
        /// Minimum and maximum nickname lengths come from the server setup settings, so the message
        /// follows whatever limits the server set.
        /// </summary>
        public void ShowInvalidNicknameErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error,  String.Format(LangResources.ActionErrors.InvalidUsername, 
                                                                                    _toolsService.SetupProtocolSettings.MinNicknameLength,
                                                                                    _toolsService.SetupProtocolSettings.MaxNicknameLength));
            ShowView();
        }

        public void ShowInvalidPasswordErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, String.Format(LangResources.ActionErrors.PasswordsMismatch));
            ShowView();
        }

        public void ShowBadCredentialsMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.BadCredentials);
            ShowView();
        }

        public void ShowEmailAlreadyRegisterMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.EmailAlreadyRegister);
            ShowView();
        }

        /// <summary>
        /// Uses the Map title rather than an error title.
        /// </summary>
        public void ShowIsRoomAccessibleMessage() {
            _view.SetParameters(LangResources.Common.Map, LangResources.Messages.IsRoomAccessibleMessage);
            ShowView();
        }

        public void ShowRoomLimitExceededMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.RoomLimitExceeded);
            ShowView();
        }

        public void ShowInvalidRoomNameMessage(){
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InvalidRoomName);
            ShowView();
        }

        public void ShowInvalidRequestErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InvalidRequest);
            ShowView();
        }

        public void ShowEmailNotConfirmedErrorMessage() {
            _view.SetParameters(LangResources.Messages.Warning, LangResources.ActionErrors.EmailNotConfirmed);
            ShowView();
        }

        /// <summary>
        /// Both title and body come from ActionErrors resources, even though the message reports
        /// success.
        /// </summary>
        public void ShowSuccessfulChangePasswordMessage() {
            _view.SetParameters(LangResources.ActionErrors.SuccessfulChangePasswordLabel,
                                LangResources.ActionErrors.SuccessfulChangePasswordMessage);
            ShowView();
        }

        /// <summary>
        /// Fills the same two bounds as the invalid-nickname message into the length-specific text.
        /// </summary>
        public void ShowInvalidUsernameLengthErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, String.Format(LangResources.ActionErrors.InvalidUsernameLength,
                                                                                    _toolsService.SetupProtocolSettings.
                                                                                        MinNicknameLength,
                                                                                    _toolsService.SetupProtocolSettings.
                                                                                        MaxNicknameLength));
            ShowView();
        }

        public void ShowInventoryConstraintViolationMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InventoryConstraintViolation);
            ShowView();
        }

        /// <summary>
        /// Passes a third text, the Ok caption, as the reward messages also do.
        /// </summary>
        public void ShowInventoryIsFullMessage() {
            _view.SetParameters(LangResources.Messages.Warning, LangResources.Messages.InventoryIsFullWarning,
                                LangResources.Windows.Ok);
            ShowView();
        }

        /// <summary>
        /// Each iOS deferred-purchase outcome formats the product name into its own Store-titled
        /// message.
        /// </summary>
        public void ShowIOSDeferredPurchaseFailed(String name) {
            _view.SetParameters(LangResources.Store.Name, String.Format(LangResources.Messages.IOSDeferredPurchaseFailed, name));
            ShowView();
        }

        public void ShowIOSDeferredPurchaseSucceeded(String name) {
            _view.SetParameters(LangResources.Store.Name, String.Format(LangResources.Messages.IOSDeferredPurchaseSucceeded, name));
            ShowView();
        }

        public void ShowIOSPurchaseDeferredMessage(String name) {
            _view.SetParameters(LangResources.Store.Name, String.Format(LangResources.Messages.IOSPurchaseDeferred, name));
            ShowView();
        }

        /// <summary>
        /// The third text here is the market resource rather than Ok.
        /// </summary>
        public void ShowLicenseVerificationFailed() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.LicenseVerificationFailed,
                                LangResources.Common.ToMarket);

            ShowView();
        }

        public void ShowNewPasswordSentMessage() {
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.PasswordSent);
            ShowView();
        }

        public void ShowNicknameAlreadyInUseErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.ErrorLoginNicknameAlreadyInUse);
            ShowView();
        }

        public void ShowNonRentableRestrictionError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.NonRentableRentRestriction);
            ShowView();
        }

        /// <summary>
        /// This overload formats the free-space count under the Store title. The parameterless
        /// overload below shows the generic action error under the Error title.
        /// </summary>
        public void ShowNotEnoughInventorySpaceMessage(Int32 availableInventorySpace) {
            _view.SetParameters(LangResources.Store.Name,
                                String.Format(LangResources.Store.NotEnoughInventorySpace, availableInventorySpace));
            ShowView();
        }

        public void ShowNotEnoughInventorySpaceMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.NotEnoughInventorySpace);
            ShowView();
        }

        /// <summary>
        /// Formats both bounds into the short-password text in the order given.
        /// </summary>
        public void ShowPasswordIsShortMessage(Int32 from, Int32 to) {
            _view.SetParameters(LangResources.Errors.Error,
                                String.Format(LangResources.ParentalControl.PasswordIsShort, from, to));

            ShowView();
        }

        public void ShowPasswordMismatchMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ParentalControl.PasswordsMismatch);
            ShowView();
        }

        public void ShowPasswordRecoveryEmailIsEmptyMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ParentalControl.PasswordRecoveryEmailEmpty);
            ShowView();
        }

        public void ShowPrivateChunkRestrictionError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.PrivateChunkRestriction);
            ShowView();
        }

        public void ShowPurchaseLimitReachedError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.PurchaseLimitReachedError);
            ShowView();
        }

        public void ShowRemotePortalIsDisabledMessage() {
            _view.SetParameters(LangResources.Messages.Warning, LangResources.Messages.PortalActivationFailed);
            ShowView();
        }

        public void ShowRestoreSessionErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.RestoreSessionFailed);
            ShowView(true);
        }

        /// <summary>
        /// Clears the ad flag first, then maps each known failure reason to its message with an Ok
        /// text. Any other enum value throws ArgumentOutOfRangeException before ShowView, which
        /// leaves the flag false until a later OnClosed.
        /// </summary>
        public void ShowRewardFailedMessage(RewardService.FailReason actionError) {
            _showAds = false;

            switch (actionError) {
            case RewardService.FailReason.RewardedAdsArentAvailable:
                _view.SetParameters(LangResources.Errors.Error, LangResources.Messages.UnableToLoadRewardedVideo,
                                    LangResources.Windows.Ok);
                break;
            case RewardService.FailReason.InternalError:
                _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.InternalServer,
                                    LangResources.Windows.Ok);
                break;
            case RewardService.FailReason.Duplicate:
                _view.SetParameters(LangResources.Errors.Error, LangResources.Store.DuplicateReward,
                                    LangResources.Windows.Ok);
                break;
            default:
                throw new ArgumentOutOfRangeException("actionError", actionError, null);
            }

            ShowView();
        }

        /// <summary>
        /// Formats the coin amount into the success text. Using Int64 allows amounts beyond the
        /// Int32 range.
        /// </summary>
        public void ShowRewardSucceededMessage(Int64 coins) {
            _showAds = false;
            _view.SetParameters(LangResources.Store.Reward, String.Format(LangResources.Store.RewardSucceeded, coins), LangResources.Windows.Ok);
            ShowView();
        }

        public void ShowSelectRentChunksMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Messages.SelectRentChunks);
            ShowView();
        }

        public void ShowSendEmailFailedMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ParentalControl.SendEmailFailed);
            ShowView();
        }

        /// <summary>
        /// Shows server-supplied text verbatim under the Attention title.
        /// </summary>
        public void ShowServerMessage(String message) {
            _view.SetParameters(LangResources.Messages.Attention, message);
            ShowView(true);
        }

        public void ShowServerPurchaseError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.ServerPurchaseError);
            ShowView();
        }

        public void ShowSpawnZoneRentRestrictionError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ActionErrors.SpawnZoneRentRestriction);
            ShowView();
        }

        public void ShowStoreError() {
            _view.SetParameters(LangResources.Store.Name, LangResources.Errors.StoreError);
            ShowView();
        }

        public void ShowStorePurchaseError() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.StorePurchaseError);
            ShowView();
        }

        public void ShowSuccessfullChunkRentMessage() {
            _view.SetParameters(LangResources.ChunkRent.RentChunk, LangResources.ChunkRent.SuccessfullChunkRent);
            ShowView();
        }

        public void ShowTeleportErrorMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.Errors.TeleportInvalidCoordinates);
            ShowView(true);
        }

        /// <summary>
        /// Uses the teleport-specific too-many-requests text under the Warning title.
        /// </summary>
        public void ShowTooManyRequestsErrorDialog() {
            _view.SetParameters(LangResources.Messages.Warning, LangResources.ActionErrors.TooManyTeleportRequests);
            ShowView(true);
        }

        public void ShowTutorialGreetings() {
            _view.SetParameters(LangResources.Tutorial.TutorialTitle, LangResources.Tutorial.Greetings);
            ShowView();
        }

        public void ShowWrongEmailFormatMessage() {
            _view.SetParameters(LangResources.Errors.Error, LangResources.ParentalControl.WrongEmailFormat);
            ShowView();
        }

        public void ShowCheckEmailMessage() {
            _view.SetParameters(LangResources.MainMenu.CheckEmailLabel, LangResources.MainMenu.CheckEmailMessage);
            ShowView();
        }

        /// <summary>
        /// Suppresses ads and passes the Retry text as the third argument.
        /// </summary>
        public void ShowWrongParentalPassword() {
            _showAds = false;
            _view.SetParameters(LangResources.Errors.Error, LangResources.ParentalControl.WrongPasswordPLNT5737,
                                LangResources.Windows.Retry);
            ShowView();
        }

        /// <summary>
        /// Restores ads before invoking handlers. Either handler may be null, and with the
        /// accessors below at most one is set. Handlers are kept after invoking, so they fire again
        /// on later closes until they are replaced or removed.
        /// </summary>
        protected override void OnClosed() {
            _showAds = true;
            _closed?.Invoke();
            _closedWithArg?.Invoke(_arg);
        }

        /// <summary>
        /// Adding clears both handlers and the argument before storing this one. It therefore
        /// replaces earlier subscribers instead of joining them, including any ClosedWithArg
        /// handler.
        /// </summary>
        public event Action Closed {
            add {
                _closed = null;
                _closedWithArg = null;
                _arg = null;

                _closed += value;
            }
            // Removal clears both handlers whatever delegate is passed, so unsubscribing here also
            // drops any handler registered through ClosedWithArg.
            remove {
                _closed = null;
                _closedWithArg = null;
            }
        }

        /// <summary>
        /// Mirrors Closed: subscribing discards any Closed handler and resets the stored argument
        /// to null before storing this handler.
        /// </summary>
        public event Action<Object> ClosedWithArg {
            add {
                _closed = null;
                _closedWithArg = null;
                _arg = null;

                _closedWithArg += value;
            }
            // Like the remover on Closed, this clears both handlers regardless of the delegate
            // given.
            remove {
                _closed = null;
                _closedWithArg = null;
            }
        }
    }
}
