/*
 * Runs the options screen. The view raises click, slider and named-slider events, and the
 * controller maps each item type either to a setter on the options service or to a chain of input,
 * message and dialog windows. Each window step subscribes to that window controller's Closed
 * event, and the handler carries the flow on, often reopening the same input after an error
 * message with the entered values kept in a shared view model. Nickname and account password
 * changes go to the server through the options service, with a spinner shown until its success or
 * failure event arrives. Option values are snapshotted when the screen is shown and compared when
 * it closes, so the Closed event reports which item types changed. The parental control step is
 * chosen by a stored confirmation code: zero means no parental password yet, int.MaxValue means
 * set up with no code pending, and any other value is a code still waiting to be entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Planet.Controller.MultipleInputWindow;
using Planet.Controller.Store.SkinList;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Enums.View.Store;
using Planet.Model.Store;
using Planet.Model.View.Windows;
using Planet.Scripts.Enums.View;
using Planet.Service.Friendship;
using Planet.Service.Mail;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Service.Tools;
using Planet.View;
using Planet.Tools;
using Planet.View.Shared.Options;
using protocol;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Controller.Shared.Options
{
    /// <summary>
    /// The constructor subscribes to view and options-service events, and Release detaches those
    /// same handlers. All other subscriptions are made and removed as each window flow runs.
    /// </summary>
    public class OptionsController : InteractableViewController, IOptionsController
    {
        private readonly IOptionsService _optionsService;
        private readonly IToolsService _toolsService;
        protected readonly IViewControllerFactory ViewControllerFactory;
        private readonly Audio.IAudioController _audioController;
        private readonly IMailService _mailService;
        private readonly IFriendshipService _friendshipService;
        private readonly IConnectionManager _connectionManager;
        private readonly IOptionsView _view;
        /// <summary>
        /// Maps each item type to its value as read when Show ran. Items whose pref is null are
        /// left out, so they never count as changed. RestoreDefaults clears this dictionary, and an
        /// empty dictionary makes OnClosed report OptionsItemType.All.
        /// </summary>
        private readonly Dictionary<OptionsItemType, object> _prevValues = new Dictionary<OptionsItemType, object>();
        private readonly IWindowsService _windowsService;

        private Spinner.ISpinnerController _spinnerController;
        private ISkinListController _skinListController;
        protected Store.IStoreController StoreControllerBackingField;
        /// <summary>
        /// Set when the skin list closed in order to open the store. StoreControllerOnClosed then
        /// reopens the list with _skinListExchangeStoreItem and resets both fields.
        /// </summary>
        private bool _skinListWasShown;
        /// <summary>
        /// True from ShowSkinList until the skin list closes. Its value is passed as the second
        /// argument of Closed when the options screen closes.
        /// </summary>
        private bool _skinListIsShowing;
        private IExchangeStoreItem _skinListExchangeStoreItem;
        /// <summary>
        /// Holds a multi-input window's entered text and error flags between an error message and
        /// the reopened window. It is null when no retry is pending.
        /// </summary>
        private IMultipleInputWindowViewModel _multipleInputWindowViewModel;
        /// <summary>
        /// Email waiting for a matching confirmation code. It is written to options only after the
        /// code checks out, and then cleared.
        /// </summary>
        private string _newEmail;
        /// <summary>
        /// Code sent for a parental email change. A value of 0 means none is pending, so code
        /// checks fall back to the code stored in options.
        /// </summary>
        private int _confirmationCode;

        public OptionsController(IViewStack viewStack, IOptionsView view, IWindowsService windowsService, IOptionsService optionsService, IToolsService toolsService, IViewControllerFactory viewControllerFactory, Audio.IAudioController audioController, AdsTools.IAdsToolsController adsToolsController, IMailService mailService, IFriendshipService friendshipService, IConnectionManager connectionManager) : base(viewStack, adsToolsController, view)
        {
            _windowsService = windowsService;
            _optionsService = optionsService;
            // Account update results arrive through these events for the whole lifetime of the
            // controller. The nickname flow relies on them, and Release detaches them.
            _optionsService.UpdateUserAccountSucceeded += OptionsServiceOnUpdateUserAccountSucceeded;
            _optionsService.UpdateUserAccountFailed += OptionsServiceOnUpdateUserAccountFailed;
            _toolsService = toolsService;
            ViewControllerFactory = viewControllerFactory;
            _audioController = audioController;
            _mailService = mailService;
            _friendshipService = friendshipService;
            _connectionManager = connectionManager;
            _view = view;
            // View events are wired once here and removed in Release.
            _view.ClickableOptionsItemClicked += ViewOnClickableOptionsItemClicked;
            _view.SliderOptionsItemChanged += ViewOnSliderOptionsItemChanged;
            _view.NamedValuesSliderOptionsItemChanged += ViewOnNamedValuesSliderOptionsItemChanged;
            // The tutorial toggle is enabled only when the build is not creative-only, and the
            // chunk rent group only when the build is not survival-only.
            _view.SetEnableTutorialState(!Constants.IsCreativeOnlyBuild);
            _view.SetChunkRentGroupState(!Constants.IsSurvivalOnlyBuild);
        }

        /// <summary>
        /// Created through the factory on first access and cached, so every later access reuses the
        /// same instance. The spinner property below works the same way.
        /// </summary>
        private ISkinListController SkinListController => _skinListController ?? (_skinListController = ViewControllerFactory.CreateSkinListController());

        private Spinner.ISpinnerController SpinnerController => _spinnerController ?? (_spinnerController = ViewControllerFactory.CreateSpinnerController());

        /// <summary>
        /// This property is virtual and its backing field is protected, so a derived class can
        /// supply the store controller. Otherwise the controller is created once with a null
        /// argument and cached.
        /// </summary>
        protected virtual Store.IStoreController StoreController => StoreControllerBackingField ?? (StoreControllerBackingField = ViewControllerFactory.CreateStoreController(null));

        /// <summary>
        /// Raised when the screen closes. The first argument combines the changed item types as
        /// flags; the second tells whether the skin list was still open.
        /// </summary>
        public event Action<OptionsItemType, bool> Closed;

        public void Show(bool inGame)
        {
            // Drops any retry model left from an earlier session, so password windows opened later
            // start without old values.
            _multipleInputWindowViewModel = null;

            ShowView();

            _view.InitializeOptionsItem(inGame);

            // The snapshot is rebuilt from scratch on every Show, so OnClosed compares against the
            // state at the latest opening.
            _prevValues.Clear();

            foreach (OptionsItemType item in Enum.GetValues(typeof(OptionsItemType)))
            {
                // Reads the current pref for every value of OptionsItemType. Items with no pref
                // return null and are skipped.
                object value = _optionsService.Options.GetPrefByOptionsItemType(item);

                if (value != null)
                {
                    _prevValues.Add(item, value);
                }
            }
        }

        /// <summary>
        /// Opens the screen and then acts as if the given item had been clicked. The click sound
        /// plays, and that item's window or toggle runs immediately.
        /// </summary>
        public void Show(bool inGame, OptionsItemType option)
        {
            Show(inGame);
            ViewOnClickableOptionsItemClicked(option);
        }

        /// <summary>
        /// Opens the screen and selects a group. In-game mode is the default here, unlike
        /// ShowAndHighlightItem, which defaults to false.
        /// </summary>
        public void ShowAndSelectGroup(OptionsGroupType groupType, bool inGame = true)
        {
            Show(inGame);
            _view.SelectGroup(groupType);
        }

        public void ShowAndHighlightItem(OptionsItemType itemType, bool inGame = false)
        {
            Show(inGame);
            _view.HighlightItem(itemType);
        }

        private void RestoreDefaultsDialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            // Only the positive button restores defaults; any other button leaves the options as
            // they are.
            if (windowButtonType == WindowButtonType.Positive)
            {
                RestoreDefaults();
            }
        }

        /// <summary>
        /// Handles the skin list closing. The user either asks to go to the store, optionally for a
        /// specific exchange item, or simply closes the list.
        /// </summary>
        private void SkinListControllerOnClosed(bool goToStore, IExchangeStoreItem exchangeStoreItem)
        {
            if (goToStore)
            {
                _skinListExchangeStoreItem = exchangeStoreItem;
                // A priced item opens the store at that cost, while a missing or free item opens
                // the purchase store. Example: Cost 50 calls Show(50), and Cost 0 calls
                // Show(StoreType.Purchase).
                if (exchangeStoreItem != null && exchangeStoreItem.Cost > 0)
                {
                    StoreController.Show(exchangeStoreItem.Cost);
                }
                else
                {
                    StoreController.Show(StoreType.Purchase);
                }

                // The skin list's Closed subscription stays in place on this path.
                // StoreControllerOnClosed reopens the list with Show directly, not through
                // ShowSkinList, so the existing handler still catches its next close.
                StoreController.Closed += StoreControllerOnClosed;
                _skinListWasShown = true;
            }
            else
            {
                // Closing without going to the store ends the flow, so the handler is detached
                // here.
                SkinListController.Closed -= SkinListControllerOnClosed;
            }

            _skinListIsShowing = false;
        }

        private void StoreControllerOnClosed(StoreControllerActionType storeControllerActionType)
        {
            // Detaches first, so the handler runs once per store opening. Any action type other
            // than Close is only logged; the skin list still reopens if it was the list that led
            // to the store.
            StoreController.Closed -= StoreControllerOnClosed;
            if (storeControllerActionType != StoreControllerActionType.Close)
            {
                SLogger.LogWarning(() => string.Format("Such StoreControllerActionType {0}", storeControllerActionType));
            }

            if (_skinListWasShown)
            {
                SkinListController.Show(_skinListExchangeStoreItem);
                _skinListExchangeStoreItem = null;
                _skinListWasShown = false;
            }
        }

        /// <summary>
        /// Validates a nickname entered in the input window and sends it to the server only if it
        /// passes every check and differs from the current one. Each failed check shows a message
        /// whose closing reopens the nickname input through ChangeNameErrorWindowOnClosed.
        /// </summary>
        private void InputWindowControllerOnClosed(WindowButtonType windowButtonType, string name)
        {
            _windowsService.InputWindowController.Closed -= InputWindowControllerOnClosed;
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }

            int index;
            // ValidateUserName returns the index of the first disallowed character, or -1. The
            // check runs on the untrimmed text, so the index is valid for name as entered.
            if ((index = name.ValidateUserName()) != -1)
            {
                _windowsService.MessageWindowController.ShowIllegalSymbolErrorMessage(name[index]);
                _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                return;
            }

            // Trimming happens after the symbol check, so a name made only of spaces becomes empty
            // here and gets the empty-name message.
            if (string.IsNullOrEmpty(name = name.Trim()))
            {
                _windowsService.MessageWindowController.ShowEmptyNameErrorMessage();
                _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                return;
            }

            // The trimmed length must lie within the server-provided bounds, inclusive. Example
            // with bounds 3 and 16: "ab" and a 17-character name fail, while "abc" passes.
            if (name.Length < _toolsService.SetupProtocolSettings.MinNicknameLength || name.Length > _toolsService.SetupProtocolSettings.MaxNicknameLength)
            {
                _windowsService.MessageWindowController.ShowInvalidUsernameLengthErrorMessage();
                _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                return;
            }

            // An unchanged name sends nothing and shows no spinner. Otherwise the spinner stays up
            // until UpdateUserAccountSucceeded or UpdateUserAccountFailed closes it.
            if (_optionsService.Options.Nickname != name)
            {
                SpinnerController.Show(WaitingType.Connecting, 3, SpinnerPriority.None);
                _optionsService.ChangeNickname(name);
            }
        }

        /// <summary>
        /// Reads the average-FPS interval from the input window. Only the positive button applies a
        /// value.
        /// </summary>
        private void InputWindowControllerAverageFPSIntervalOnClosed(WindowButtonType windowButtonType, string interval)
        {
            _windowsService.InputWindowController.Closed -= InputWindowControllerAverageFPSIntervalOnClosed;
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }

            // Empty input sets the interval to 0, and text that is not an integer cancels with no
            // message. Example: "" sets 0, "5" sets 5, and "abc" changes nothing.
            int intervalInt = 0;
            if (!string.IsNullOrEmpty(interval) && !int.TryParse(interval, out intervalInt))
            {
                return;
            }
            _optionsService.SetAverageFPSInterval(intervalInt);
            // Redraws every item so the new interval shows.
            _view.Initialize(OptionsItemType.All);
        }

        private void OptionsServiceOnUpdateUserAccountFailed(ActionError actionError)
        {
            // Closes the spinner shown by the nickname flow before reporting the failure.
            SpinnerController.Close(SpinnerPriority.None);
            switch (actionError)
            {
                // Each nickname rejection attaches the reopen handler before showing its message,
                // so closing the message returns the user to the nickname input.
                case ActionError.INVALID_NICKNAME:
                    _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                    _windowsService.MessageWindowController.ShowInvalidNicknameErrorMessage();
                    break;
                case ActionError.BAD_WORD:
                    _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                    _windowsService.MessageWindowController.ShowBadWordErrorMessage();
                    break;
                case ActionError.NICKNAME_ALREADY_IN_USE:
                    _windowsService.MessageWindowController.Closed += ChangeNameErrorWindowOnClosed;
                    _windowsService.MessageWindowController.ShowNicknameAlreadyInUseErrorMessage();
                    break;
                // Skin errors arrive through the same event. They are logged and no message window
                // is shown.
                case ActionError.ITEM_NOT_FOUND:
                case ActionError.ITEM_COST_MISMATCH:
                    SLogger.LogError(SLogger.LogComponents.Store, $"ChangeSkinFailed [actionError: {actionError}]");
                    break;
                // Unknown errors show a generic server error and are logged; the nickname input is
                // not reopened.
                default:
                    _windowsService.MessageWindowController.ShowInternalServerErrorMessage();
                    SLogger.LogError(SLogger.LogComponents.Actions, "OnUpdateUserAccountFailed [Uncaught error: " + actionError + "]");
                    break;
            }
        }

        private void OptionsServiceOnUpdateUserAccountSucceeded()
        {
            // Closes the spinner and redraws all items, so a new nickname or skin shows.
            SpinnerController.Close(SpinnerPriority.None);
            _view.Initialize(OptionsItemType.All);
        }

        private void ChangeNameErrorWindowOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ChangeNameErrorWindowOnClosed;
            ShowUsernameInputWindow();
        }

        /// <summary>
        /// The password-change handlers are attached per request in
        /// UserAuthPasswordInputWindowControllerOnClosed and detached by whichever outcome handler
        /// fires. Each request therefore gets exactly one result, and later requests do not trigger
        /// the handlers twice.
        /// </summary>
        private void OptionsServiceOnChangeUserAuthPasswordSucceeded()
        {
            SpinnerController.Close(SpinnerPriority.None);
            // Success drops the retry model, so the next password window opens without the old
            // entries.
            _multipleInputWindowViewModel = null;
            _optionsService.ChangeUserAuthPasswordFailed -= OptionsServiceOnChangeUserAuthPasswordFailed;
            _optionsService.ChangeUserAuthPasswordSucceeded -= OptionsServiceOnChangeUserAuthPasswordSucceeded;
            _windowsService.MessageWindowController.ShowSuccessfulChangePasswordMessage();
            _windowsService.MessageWindowController.Closed += ShowSuccessfulChangePasswordMessageOnClosed;
        }

        private void OptionsServiceOnChangeUserAuthPasswordFailed(ActionError actionError)
        {
            SpinnerController.Close(SpinnerPriority.None);
            _optionsService.ChangeUserAuthPasswordFailed -= OptionsServiceOnChangeUserAuthPasswordFailed;
            _optionsService.ChangeUserAuthPasswordSucceeded -= OptionsServiceOnChangeUserAuthPasswordSucceeded;
            // Every failure reopens the password input with the kept model once the message
            // closes.
            _windowsService.MessageWindowController.Closed += ChangeUserAuthPasswordErrorWindowOnClosed;
            switch (actionError)
            {
                case ActionError.INVALID_PASSWORD:
                    // A wrong current password marks the first field, which holds the old
                    // password, in the kept model. The texts are passed as null.
                    if (_multipleInputWindowViewModel != null)
                    {
                        _multipleInputWindowViewModel.Initialize(null, null, null, MultipleInputWindowController.Errors.First);
                    }

                    _windowsService.MessageWindowController.ShowInvalidPasswordErrorMessage();
                    break;
                case ActionError.NEW_EMAIL_NOT_CONFIRMED:
                    _windowsService.MessageWindowController.ShowEmailNotConfirmedErrorMessage();
                    break;
                case ActionError.INVALID_REQUEST:
                    _windowsService.MessageWindowController.ShowInvalidRequestErrorMessage();
                    break;
                default:
                    _windowsService.MessageWindowController.ShowInternalServerErrorMessage();
                    SLogger.LogError(SLogger.LogComponents.Actions, "ChangePasswordFailed [Uncaught error: " + actionError + "]");
                    break;
            }
        }

        private void ChangeUserAuthPasswordErrorWindowOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ChangeUserAuthPasswordErrorWindowOnClosed;
            // Reopens the account password window with the model kept from the failed attempt.
            ShowUserAuthPasswordInputWindow(_multipleInputWindowViewModel);
        }

        private void ShowSuccessfulChangePasswordMessageOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ShowSuccessfulChangePasswordMessageOnClosed;
            // Redraws all items once the success message is dismissed.
            _view.Initialize(OptionsItemType.All);
        }

        private void ViewOnSliderOptionsItemChanged(OptionsItemType sliderOptionsItemType, float value)
        {
            switch (sliderOptionsItemType)
            {
                case OptionsItemType.ViewDistance:
                    // Maps the slider value to a look radius starting at 2, as floor(value *
                    // (MaxChunkletRadius - 1) + 2). With MaxChunkletRadius 8, value 0 gives 2,
                    // value 0.5 gives floor(5.5) = 5, and value 1 gives 9.
                    _optionsService.SetChunkletLookRadius(MathU.FloorToInt((value * (_optionsService.Options.MaxChunkletRadius - 1)) + 2));
                    // Applies the third-person camera setting again after the radius change, but
                    // only when it is already enabled.
                    if (_optionsService.Options.EnableThirdPersonCamera)
                    {
                        _optionsService.SetEnableThirdPersonCamera(true);
                    }

                    break;
                case OptionsItemType.FieldOfView:
                    // Maps linearly onto 30 to 110 and floors the result. Value 0.5 gives 70, and
                    // value 0.26 gives floor(50.8) = 50.
                    _optionsService.SetFieldOfView(MathU.FloorToInt(MathU.Lerp(30f, 110f, value)));
                    break;
                default:
                    SLogger.LogWarning(() => string.Format("Unsupported SliderOptionsItemType: {0}", sliderOptionsItemType));
                    break;
            }
        }

        /// <summary>
        /// Named-value sliders pass their integer straight to the service with no conversion;
        /// unknown items are logged and ignored.
        /// </summary>
        private void ViewOnNamedValuesSliderOptionsItemChanged(OptionsItemType optionsItemType, int value)
        {
            switch (optionsItemType)
            {
                case OptionsItemType.HighlightRentedChunks:
                    _optionsService.SetHighlightRentedChunks(value);
                    break;
                case OptionsItemType.ThirdPersonCameraDistance:
                    _optionsService.SetThirdPersonCameraDistance(value);
                    break;
                default:
                    SLogger.LogWarning(() => string.Format("Unsupported NamedValuesSliderOptionsItem: {0}", optionsItemType));
                    break;
            }
        }

        /// <summary>
        /// Dispatches a click on an options item. Most toggles read the current option and set its
        /// opposite; other items open a window flow.
        /// </summary>
        private void ViewOnClickableOptionsItemClicked(OptionsItemType clickableOptionsItemType)
        {
            _audioController.PlayButtonClick();
            // Group buttons are shown after most items. Chat, parental password and parental email
            // clear this flag, so the group buttons are hidden instead.
            bool showGroup = true;

            switch (clickableOptionsItemType)
            {
                case OptionsItemType.Nickname:
                    // Nickname and skin only open when the connection manager runs the action
                    // through CheckAndInvokeAction.
                    _connectionManager.CheckAndInvokeAction(ShowUsernameInputWindow);
                    break;
                case OptionsItemType.UserAuthPassword:
                    // A password window opened by a click starts with no model.
                    ShowUserAuthPasswordInputWindow(null);
                    break;
                case OptionsItemType.Skin:
                    _connectionManager.CheckAndInvokeAction(ShowSkinList);
                    break;
                case OptionsItemType.EnableSound:
                    // Sound toggles between volume 0 and 0.3. IsSoundEnabled is read again after
                    // the setter, so playing sounds stop only when this click turned sound off.
                    _optionsService.SetSoundVolume(_optionsService.Options.IsSoundEnabled ? 0 : 0.3f);
                    if (!_optionsService.Options.IsSoundEnabled)
                    {
                        _audioController.StopSounds();
                    }

                    break;
                case OptionsItemType.EnableClouds:
                    _optionsService.SetEnableClouds(!_optionsService.Options.EnableClouds);
                    break;
                case OptionsItemType.FancyGraphics:
                    _optionsService.SetFancyGraphics(!_optionsService.Options.FancyGraphics);
                    break;
                case OptionsItemType.DisableNight:
                    _optionsService.SetDisableNight(!_optionsService.Options.DisableNight);
                    break;
                case OptionsItemType.InvertYAxis:
                    _optionsService.SetInvertYAxis(!_optionsService.Options.InvertYAxis);
                    break;
                case OptionsItemType.SplitControls:
                    _optionsService.SetIsSplitControlMode(!_optionsService.Options.IsSplitControlMode);
                    break;
                case OptionsItemType.HorizontalMovementMode:
                    _optionsService.SetHorizontalMovementMode(!_optionsService.Options.HorizontalMovementMode);
                    break;
                case OptionsItemType.HideMovePad:
                    _optionsService.SetHideMovePad(!_optionsService.Options.HideMovePad);
                    break;
                case OptionsItemType.EnableTutorial:
                    _optionsService.SetTutorialEnabled(!_optionsService.Options.TutorialEnabled);
                    break;
                // Each texture item selects one pack rather than toggling.
                case OptionsItemType.DefaultTexture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Default);
                    break;
                case OptionsItemType.MedievalTexture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Medieval);
                    break;
                case OptionsItemType.ModernTexture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Modern);
                    break;
                case OptionsItemType.TechnologyTexture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Technology);
                    break;
                case OptionsItemType.TronTexture:
                    _optionsService.SetTexturePack(Model.Options.TexturePack.Tron);
                    break;
                case OptionsItemType.EnableNotifications:
                    _optionsService.SetIsNotificationEnabled(!_optionsService.Options.IsNotificationEnabled);
                    break;
                case OptionsItemType.EnableAutoHighlightMyChunks:
                    _optionsService.SetEnableAutoHighlightMyChunks(!_optionsService.Options.EnableAutoHighlightMyChunks);
                    break;
                case OptionsItemType.EnableThirdPersonCamera:
                    _optionsService.SetEnableThirdPersonCamera(!_optionsService.Options.EnableThirdPersonCamera);
                    break;
                case OptionsItemType.EnableShadowProjector:
                    _optionsService.SetEnableShadowProjector(!_optionsService.Options.EnableShadowProjector);
                    break;
                case OptionsItemType.ParentalControl:
                    // The stored code picks the step. 0 means no parental password yet, so
                    // registration opens. int.MaxValue means setup is done, so the password prompt
                    // opens. Any other value is a code sent by email that must still be entered.
                    int registered = _optionsService.Options.ParentalControlConfirmationCode;
                    if (registered == 0)
                    {
                        ShowParentalControlRegistrationWindow();
                    }
                    else if (registered == int.MaxValue)
                    {
                        ShowParentalControlPasswordInput();
                    }
                    else
                    {
                        ShowEmailConfirmationInput();
                    }

                    break;
                case OptionsItemType.EnableChat:
                    showGroup = false;
                    _optionsService.SetEnableChat(!_optionsService.Options.EnableChat);
                    // After turning chat off, and only if private history exists, the user is
                    // asked whether to delete it.
                    if (!_optionsService.Options.EnableChat && _friendshipService.HistoryExists)
                    {
                        _windowsService.DialogWindowController.ShowDeletePrivateChatHistory();
                        _windowsService.DialogWindowController.Closed += DeletePrivateChatHistoryDialogWindowControllerOnClosed;
                    }

                    break;
                case OptionsItemType.ParentalControlPassword:
                    showGroup = false;
                    ShowNewParentalControlPasswordInputWindow();
                    break;
                case OptionsItemType.ParentalControlEmail:
                    showGroup = false;
                    ShowNewEmailInputWindow();
                    break;
                case OptionsItemType.EnableFPS:
                    _optionsService.SetEnableFPS(!_optionsService.Options.EnableFPS);
                    break;
                case OptionsItemType.AverageFPSInterval:
                    ShowAverageFPSInputWindow();
                    break;
                case OptionsItemType.RestoreDefaults:
                    // Defaults are restored only if the dialog closes with the positive button.
                    _windowsService.DialogWindowController.ShowOptionsRestoreDefaultsDialogWindow();
                    _windowsService.DialogWindowController.Closed += RestoreDefaultsDialogWindowControllerOnClosed;
                    break;
                default:
                    SLogger.LogWarning(() => string.Format("Unsupported ClickableOptionsItemType: {0}", clickableOptionsItemType));
                    break;
            }

            if (showGroup)
            {
                _view.ShowGroupButtons();
            }
            else
            {
                _view.HideGroupButtons();
            }
        }

        private void DeletePrivateChatHistoryDialogWindowControllerOnClosed(WindowButtonType type)
        {
            // Detaches first, then deletes the history only on the positive button.
            _windowsService.DialogWindowController.Closed -= DeletePrivateChatHistoryDialogWindowControllerOnClosed;
            if (type == WindowButtonType.Positive)
            {
                _friendshipService.DeleteHistory();
            }
        }

        /// <summary>
        /// Checks the parental registration form: password, repeated password and email.
        /// </summary>
        private void ParentalControlRegistrationWindowControllerOnClosed(WindowButtonType windowButtonType, IMultipleInputWindowViewModel model)
        {
            _windowsService.MultipleInputWindowController.Closed -= ParentalControlRegistrationWindowControllerOnClosed;
            if (windowButtonType == WindowButtonType.Positive)
            {
                string password1 = model.FirstInputText;
                string password2 = model.SecondInputText;
                // Only the email is trimmed; the passwords are compared exactly as typed.
                string email = model.ThirdInputText.Trim();
                MultipleInputWindowController.Errors errors = MultipleInputWindowController.Errors.Ok;
                // A password under 4 characters flags the first field; 4 and 10 are passed to the
                // message for display.
                if (password1.Length < 4)
                {
                    errors |= MultipleInputWindowController.Errors.First;
                    _windowsService.MessageWindowController.ShowPasswordIsShortMessage(4, 10);
                }

                // A mismatch flags the second field. Its message appears only if no message window
                // is already up, so a short and mismatched entry shows just the length message
                // while both fields are flagged. Example: "abc" and "abd" give First | Second.
                if (password1 != password2)
                {
                    errors |= MultipleInputWindowController.Errors.Second;
                    if (!_windowsService.MessageWindowController.View.IsShown)
                    {
                        _windowsService.MessageWindowController.ShowPasswordMismatchMessage();
                    }
                }

                // On success, the MD5 hash of the password is stored rather than the text. The
                // parental group opens with the group buttons hidden. The code becomes
                // int.MaxValue, so the next ParentalControl click goes to the password prompt.
                if (errors == MultipleInputWindowController.Errors.Ok)
                {
                    _optionsService.SetParentalControlPassword(Tools.Tools.GenerateMD5(password1));
                    _view.Initialize(OptionsItemType.All);
                    _multipleInputWindowViewModel = null;
                    _view.HideGroupButtons();
                    _view.SelectGroup(OptionsGroupType.ParentalControl);
                    _optionsService.SetParentalControlConfirmationCode(int.MaxValue);
                }
                else
                {
                    // On error, the entered values and flags go back into the model, which is
                    // kept, so closing the message reopens registration already filled in.
                    _windowsService.MessageWindowController.Closed += ParentalControlRegistrationErrorMessageWindowControllerOnClosed;
                    model.Initialize(password1, password2, email, errors);
                    _multipleInputWindowViewModel = model;
                }
            }
        }

        private void ParentalControlRegistrationErrorMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ParentalControlRegistrationErrorMessageWindowControllerOnClosed;
            ShowParentalControlRegistrationWindow(_multipleInputWindowViewModel);
        }

        private void ConfirmationCodeSentMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= ConfirmationCodeSentMessageWindowControllerOnClosed;
            // Once the code-sent message closes, the code entry window opens.
            ShowEmailConfirmationInput();
        }

        /// <summary>
        /// Checks a confirmation code typed in the code entry window. Neutral offers a resend,
        /// Negative closes, and any other button value throws.
        /// </summary>
        private void ParentalControlEmailValidationInputWindowControllerOnClosed(WindowButtonType windowButtonType, IMultipleInputWindowViewModel multipleInputWindowViewModel)
        {
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    string code = multipleInputWindowViewModel.FirstInputText;
                    int codeNum;
                    bool codesEqual = false;
                    // Text that is not an integer leaves codesEqual false and counts as a wrong
                    // code.
                    if (int.TryParse(code, out codeNum))
                    {
                        // A nonzero field means an email change is pending, so that code is
                        // checked and cleared on a match. Otherwise the code stored in options is
                        // checked. Example: field 0 and stored code 4521, so typing 4521 matches.
                        if (_confirmationCode != 0)
                        {
                            codesEqual = _confirmationCode == codeNum;
                            if (codesEqual)
                            {
                                _confirmationCode = 0;
                            }
                        }
                        else
                        {
                            codesEqual = _optionsService.Options.ParentalControlConfirmationCode == codeNum;
                        }
                    }

                    if (codesEqual)
                    {
                        // A matching code marks setup complete with int.MaxValue and opens the
                        // parental group. A pending new email is saved only at this point.
                        _optionsService.SetParentalControlConfirmationCode(int.MaxValue);
                        _view.SelectGroup(OptionsGroupType.ParentalControl);
                        if (_newEmail != null)
                        {
                            _optionsService.SetParentalControlEmail(_newEmail);
                            _view.Initialize(OptionsItemType.All);
                            _newEmail = null;
                        }
                    }
                    else
                    {
                        // A wrong code shows a message and then returns to code entry.
                        _windowsService.MessageWindowController.ShowInvalidConfirmationCodeMessage();
                        _windowsService.MessageWindowController.Closed += InvalidConfirmationMessageWindowControllerOnClosed;
                    }

                    break;
                // Negative closes without changes, so a code stored in options stays pending and
                // the next ParentalControl click asks for it again.
                case WindowButtonType.Negative:
                    break;
                case WindowButtonType.Neutral:
                    ShowSendConfirmationCodeAgainInput();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        private void InvalidConfirmationMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= InvalidConfirmationMessageWindowControllerOnClosed;
            ShowEmailConfirmationInput();
        }

        private void SendConfirmationCodeAgainInputWindowControllerOnClosed(WindowButtonType windowButtonType, string email)
        {
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // On a valid address, the email becomes pending and a new code is sent with
                    // registration left true, so that code is stored in options.
                    bool match = _mailService.CheckEmail(email);
                    if (match)
                    {
                        _newEmail = email;
                        SendConfirmationEmail(email);
                    }
                    else
                    {
                        // An invalid address shows a message and then reopens the resend window.
                        ShowIncorrectEmailMessage(email);
                        _windowsService.MessageWindowController.Closed += SendAgainIncorrectEmailMessageWindowControllerOnClosed;
                    }

                    break;
                case WindowButtonType.Negative:
                    // Negative returns to code entry.
                    ShowEmailConfirmationInput();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        private void SendAgainIncorrectEmailMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= SendAgainIncorrectEmailMessageWindowControllerOnClosed;
            ShowSendConfirmationCodeAgainInput();
        }

        private void ParentalPasswordInputWindowControllerOnClosed(WindowButtonType windowButtonType, string password)
        {
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    // Compares the MD5 hash of the entry with the stored hash. A match opens the
                    // parental group; a mismatch shows a message and then asks again.
                    if (Tools.Tools.GenerateMD5(password) == _optionsService.Options.ParentalControlPassword)
                    {
                        _view.HideGroupButtons();
                        _view.SelectGroup(OptionsGroupType.ParentalControl);
                    }
                    else
                    {
                        _windowsService.MessageWindowController.ShowWrongParentalPassword();
                        _windowsService.MessageWindowController.Closed += InvalidPasswordDialogWindowControllerOnClosed;
                    }

                    break;
                case WindowButtonType.Negative:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        private void InvalidPasswordDialogWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= InvalidPasswordDialogWindowControllerOnClosed;
            ShowParentalControlPasswordInput();
        }

        /// <summary>
        /// Sets a new parental password with the same length and match rules as registration, but
        /// with no email field. The confirmation code is left unchanged.
        /// </summary>
        private void NewParentalControlPasswordInputWindowControllerOnClosed(WindowButtonType windowButtonType, IMultipleInputWindowViewModel model)
        {
            if (windowButtonType == WindowButtonType.Positive)
            {
                string password1 = model.FirstInputText;
                string password2 = model.SecondInputText;
                MultipleInputWindowController.Errors errors = MultipleInputWindowController.Errors.Ok;
                if (password1.Length < 4)
                {
                    errors |= MultipleInputWindowController.Errors.First;
                    _windowsService.MessageWindowController.ShowPasswordIsShortMessage(4, 10);
                }

                if (password1 != password2)
                {
                    errors |= MultipleInputWindowController.Errors.Second;
                    if (!_windowsService.MessageWindowController.View.IsShown)
                    {
                        _windowsService.MessageWindowController.ShowPasswordMismatchMessage();
                    }
                }

                // Success stores only the hash and clears the retry model. On error, the entered
                // values and flags are kept for the reopened window.
                if (errors == MultipleInputWindowController.Errors.Ok)
                {
                    _optionsService.SetParentalControlPassword(Tools.Tools.GenerateMD5(password1));
                    _view.Initialize(OptionsItemType.All);
                    _multipleInputWindowViewModel = null;
                }
                else
                {
                    _windowsService.MessageWindowController.Closed += NewParentalControlPasswordErrorMessageWindowControllerOnClosed;
                    model.Initialize(password1, password2, null, errors);
                    _multipleInputWindowViewModel = model;
                }
            }
        }

        /// <summary>
        /// Changes the account password on the server from the old and new passwords entered in the
        /// window.
        /// </summary>
        private void UserAuthPasswordInputWindowControllerOnClosed(WindowButtonType windowButtonType, IMultipleInputWindowViewModel model)
        {
            _windowsService.MultipleInputWindowController.Closed -= UserAuthPasswordInputWindowControllerOnClosed;
            if (windowButtonType != WindowButtonType.Positive)
            {
                return;
            }

            string oldPassword = model.FirstInputText;
            string password = model.SecondInputText;

            MultipleInputWindowController.Errors errors = MultipleInputWindowController.Errors.Ok;
            // Only the new password is length-checked here. The old password is sent as typed and
            // judged by the server, whose INVALID_PASSWORD reply flags the first field.
            if (password.Length < 4)
            {
                errors |= MultipleInputWindowController.Errors.Second;
                _windowsService.MessageWindowController.ShowPasswordIsShortMessage(4, 10);
            }
            
            if (errors == MultipleInputWindowController.Errors.Ok)
            {
                // The result handlers are attached just before the request and removed by
                // whichever one fires.
                SpinnerController.Show(WaitingType.Connecting, 3, SpinnerPriority.None);
                _optionsService.ChangeUserAuthPasswordFailed += OptionsServiceOnChangeUserAuthPasswordFailed;
                _optionsService.ChangeUserAuthPasswordSucceeded += OptionsServiceOnChangeUserAuthPasswordSucceeded;
                _optionsService.ChangeUserAuthPassword(oldPassword, password);
                // Redraws right away; the success path redraws again once its message closes.
                _view.Initialize(OptionsItemType.All);
            }
            else
            {
                _windowsService.MessageWindowController.Closed += NewPasswordErrorMessageWindowControllerOnClosed;
                // On a short password, the old password is kept, the new password is passed as
                // null, and the second field is flagged.
                model.Initialize(oldPassword, null, null, errors);
            }

            // The model is stored on both paths, so a server failure can reopen the window with
            // it.
            _multipleInputWindowViewModel = model;
        }

        private void NewParentalControlPasswordErrorMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= NewParentalControlPasswordErrorMessageWindowControllerOnClosed;
            ShowNewParentalControlPasswordInputWindow(_multipleInputWindowViewModel);
        }

        private void NewPasswordErrorMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= NewPasswordErrorMessageWindowControllerOnClosed;
            ShowUserAuthPasswordInputWindow(_multipleInputWindowViewModel);
        }

        private void NewEmailInputWindowControllerOnClosed(WindowButtonType button, string email)
        {
            if (button == WindowButtonType.Positive)
            {
                // The address is trimmed before comparing and checking. Entering the current
                // parental email does nothing.
                email = email.Trim();
                if (email == _optionsService.Options.ParentalControlEmail)
                {
                    return;
                }

                bool match = _mailService.CheckEmail(email);
                if (match)
                {
                    _newEmail = email;
                    // Passing false keeps the code only in _confirmationCode and leaves the
                    // options code as it is while the change is pending.
                    SendConfirmationEmail(email, false);
                }
                else
                {
                    // An invalid address shows a message whose closing reopens the new-email
                    // input.
                    ShowIncorrectEmailMessage(email);
                    _windowsService.MessageWindowController.Closed += NewEmailErrorMessageWindowControllerOnClosed;
                }
            }
        }

        private void NewEmailErrorMessageWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= NewEmailErrorMessageWindowControllerOnClosed;
            ShowNewEmailInputWindow();
        }

        /// <summary>
        /// Shows the registration window, prefilled from the model when one is given, and waits for
        /// its Closed event.
        /// </summary>
        private void ShowParentalControlRegistrationWindow(IMultipleInputWindowViewModel model = null)
        {
            _windowsService.MultipleInputWindowController.ShowParentalControlRegistration(model);
            _windowsService.MultipleInputWindowController.Closed += ParentalControlRegistrationWindowControllerOnClosed;
        }

        private void ShowIncorrectEmailMessage(string email)
        {
            // An empty address gets the empty-email message; anything else gets the format
            // message.
            if (string.IsNullOrEmpty(email))
            {
                _windowsService.MessageWindowController.ShowPasswordRecoveryEmailIsEmptyMessage();
            }
            else
            {
                _windowsService.MessageWindowController.ShowWrongEmailFormatMessage();
            }
        }

        /// <summary>
        /// Generates a confirmation code and mails it to the address. The flag decides where the
        /// code is kept for the later check.
        /// </summary>
        private void SendConfirmationEmail(string email, bool registration = true)
        {
            int code;
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                // Four random bytes are read as an unsigned integer, reduced modulo 8999 and
                // offset by 1000, giving a code from 1000 to 9998. Example: 20000 % 8999 = 2002,
                // so the code is 3002.
                code = 1000 + (int)(BitConverter.ToUInt32(bytes, 0) % 8999);
            }

            // With registration true, the code is stored in options, which also marks parental
            // setup as pending. With false, it is kept only in the field for an email change.
            // Either way, the code-sent message leads into code entry.
            if (_mailService.SendParentalControlConfirmationCode(email, code))
            {
                if (registration)
                {
                    _optionsService.SetParentalControlConfirmationCode(code);
                }
                else
                {
                    _confirmationCode = code;
                }

                _windowsService.MessageWindowController.ShowConfirmationCodeSentMessage();
                _windowsService.MessageWindowController.Closed += ConfirmationCodeSentMessageWindowControllerOnClosed;
            }
            else
            {
                // A failed send shows a message and then offers to send again.
                _windowsService.MessageWindowController.ShowSendEmailFailedMessage();
                _windowsService.MessageWindowController.Closed += SendConfirmationMailErrorWindowControllerOnClosed;
            }
        }

        private void SendConfirmationMailErrorWindowControllerOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= SendConfirmationMailErrorWindowControllerOnClosed;
            ShowSendConfirmationCodeAgainInput();
        }

        private void ShowEmailConfirmationInput()
        {
            _windowsService.MultipleInputWindowController.ShowEmailConfirmationInput();
            _windowsService.MultipleInputWindowController.Closed += ParentalControlEmailValidationInputWindowControllerOnClosed;
        }

        private void ShowSendConfirmationCodeAgainInput()
        {
            // The resend window is prefilled with the stored parental email.
            _windowsService.InputWindowController.ShowSendConfirmationCodeAgain(_optionsService.Options.ParentalControlEmail);
            _windowsService.InputWindowController.Closed += SendConfirmationCodeAgainInputWindowControllerOnClosed;
        }

        private void ShowParentalControlPasswordInput()
        {
            _windowsService.MessageWindowController.Closed -= ShowParentalControlPasswordInput;
            _windowsService.InputWindowController.ShowParentalPasswordInput();
            _windowsService.InputWindowController.Closed += ParentalPasswordInputWindowControllerOnClosed;
        }

        private void ShowNewEmailInputWindow()
        {
            _windowsService.InputWindowController.ShowNewEmailInput();
            _windowsService.InputWindowController.Closed += NewEmailInputWindowControllerOnClosed;
        }

        private void ShowNewParentalControlPasswordInputWindow(IMultipleInputWindowViewModel model = null)
        {
            _windowsService.MultipleInputWindowController.ShowNewParentalControlPasswordInput(model);
            _windowsService.MultipleInputWindowController.Closed += NewParentalControlPasswordInputWindowControllerOnClosed;
        }

        /// <summary>
        /// Resets the service to defaults and clears the snapshot, so the next close reports every
        /// item as changed.
        /// </summary>
        private void RestoreDefaults()
        {
            _optionsService.Reset();
            _prevValues.Clear();
            _view.Initialize(OptionsItemType.All);
        }

        private void ShowUsernameInputWindow()
        {
            // The handler is attached before the input opens; the current nickname and the maximum
            // length are passed to the window.
            _windowsService.InputWindowController.Closed += InputWindowControllerOnClosed;
            _windowsService.InputWindowController.ShowNicknameInput(_optionsService.Options.Nickname, _toolsService.SetupProtocolSettings.MaxNicknameLength,null, false);
        }

        private void ShowUserAuthPasswordInputWindow(IMultipleInputWindowViewModel model = null)
        {
            _windowsService.MultipleInputWindowController.ShowUserAuthPasswordInput(model);
            _windowsService.MultipleInputWindowController.Closed += UserAuthPasswordInputWindowControllerOnClosed;
        }

        private void ShowAverageFPSInputWindow()
        {
            // Attaches the interval handler, then opens the input.
            _windowsService.InputWindowController.Closed += InputWindowControllerAverageFPSIntervalOnClosed;
            _windowsService.InputWindowController.ShowAverageFPSIntervalInput();
        }

        private void ShowSkinList()
        {
            // The flag is set before the list opens, so it is already true if the options screen
            // closes while the list is up.
            _skinListIsShowing = true;
            SkinListController.Closed += SkinListControllerOnClosed;
            SkinListController.Show(true);
        }

        protected override void OnClosed()
        {
            // Options are saved before the comparison. An empty snapshot reports All. Otherwise
            // each recorded item whose current pref differs from its snapshot is ORed in. Example:
            // only FancyGraphics flipped gives OptionsItemType.FancyGraphics, and nothing changed
            // gives None.
            _optionsService.Save();
            OptionsItemType optionsCategories = OptionsItemType.None;

            if (_prevValues.Count == 0)
            {
                optionsCategories = OptionsItemType.All;
            }
            else
            {
                foreach (KeyValuePair<OptionsItemType, object> item in _prevValues)
                {
                    // For value-type prefs, the boxed values compare by value through Equals, so a
                    // setting changed and then changed back counts as unchanged.
                    if (!item.Value.Equals(_optionsService.Options.GetPrefByOptionsItemType(item.Key)))
                    {
                        optionsCategories |= item.Key;
                    }
                }
            }

            OnClosed(optionsCategories, _skinListIsShowing);
        }

        private void OnClosed(OptionsItemType optionsCategory, bool skinListWasShown)
        {
            // The delegate is copied before the null check, so a handler removed between the check
            // and the call cannot cause a null invocation.
            var handler = Closed;
            if (handler != null) handler(optionsCategory, skinListWasShown);
        }

        public override IList<IReleasable> Release()
        {
            // Detaches only the handlers attached in the constructor, then returns the base
            // class's list.
            _view.ClickableOptionsItemClicked -= ViewOnClickableOptionsItemClicked;
            _view.SliderOptionsItemChanged -= ViewOnSliderOptionsItemChanged;
            _view.NamedValuesSliderOptionsItemChanged -= ViewOnNamedValuesSliderOptionsItemChanged;
            _optionsService.UpdateUserAccountSucceeded -= OptionsServiceOnUpdateUserAccountSucceeded;
            _optionsService.UpdateUserAccountFailed -= OptionsServiceOnUpdateUserAccountFailed;
            return base.Release();
        }
    }
}
