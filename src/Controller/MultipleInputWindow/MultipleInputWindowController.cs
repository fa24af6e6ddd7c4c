/*
 * Drives one reusable multi-field input window. Each Show method reconfigures the shared view for
 * one flow: confirmation code, parental-control password, account password change, email
 * registration, email login or code resend. It can seed the view from a model and then displays it
 * modally. When the view reports a close, ViewOnClosed copies the three field values into the
 * injected view model on a positive answer. It then resets per-flow state such as the
 * nickname-prefill handler and the ad flag, clears the view, and passes the button and model to
 * the single Closed subscriber.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.View.Windows;
using Planet.Service.Tools;
using Planet.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MultipleInputWindow;
using Planet.Tools.NGUIExtensions;
using UnityEngine;

namespace Planet.Controller.MultipleInputWindow {
    public class MultipleInputWindowController : ModalViewController, IMultipleInputWindowController {
        /// <summary>
        /// Bit flags naming which input failed. Values can be OR-combined, so First | Third is 5,
        /// and Ok (0) means no field failed. ViewOnClosed always stores Ok on a positive close.
        /// </summary>
        [Flags]
        public enum Errors : int {
            Ok = 0,
            First = 1 << 0,
            Second = 1 << 1,
            Third = 1 << 2
        }

        /// <summary>
        /// A single model instance that is filled on every positive close and handed to the Closed
        /// subscriber. It is reused across openings, not recreated.
        /// </summary>
        private readonly IMultipleInputWindowViewModel _multipleInputWindowViewModel;
        private readonly IMultipleInputWindowView _view;
        protected readonly IToolsService ToolsService;
        /// <summary>
        /// Holds at most one handler, because the Closed accessor assigns rather than combines.
        /// </summary>
        private Action<WindowButtonType, IMultipleInputWindowViewModel> _closed;

        /// <summary>
        /// Cleared by every Show method and set back to true in ViewOnClosed, so ads are suppressed
        /// only while one of these input flows is open.
        /// </summary>
        private Boolean _showAds = true;

        public MultipleInputWindowController(IMultipleInputWindowView view, IViewStack viewStack, IModalViewStack modalViewStack, Planet.Controller.Shared.AdsTools.IAdsToolsController adsToolsController, 
                                             IMultipleInputWindowViewModel multipleInputWindowViewModel,
                                             IToolsService toolsService)
            : base(viewStack, modalViewStack, adsToolsController, view) {
            _view = view;
            _multipleInputWindowViewModel = multipleInputWindowViewModel;
            ToolsService = toolsService;
            // Subscribed once for the controller's lifetime, so every flow shares this one close
            // handler.
            _view.Closed += ViewOnClosed;
        }

        /// <summary>
        /// Ads show only when the base allows them and no input flow has cleared the local flag.
        /// </summary>
        protected override Boolean ShowAds {
            get { return base.ShowAds && _showAds; }
        }

        /// <summary>
        /// Sets up a number-pad prompt with a neutral button captioned to send the code again.
        /// Unlike most flows here, it applies no model.
        /// </summary>
        public void ShowEmailConfirmationInput() {
            _showAds = false;
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.EnterConfirmationCode, null,
                                null, null, 4);
            _view.FirstInput.keyboardType = UIInput.KeyboardType.NumberPad;
            _view.NeutralButton.Text = LangResources.Windows.SendAgain;
            _view.SetConfiguration(MultipleInputWindowView.Configuration.NeutralButton);
            ShowView();
        }

        /// <summary>
        /// Sets up two masked fields, a new password and its confirmation. Nothing in this
        /// controller compares the two values; they are only copied into the model on a positive
        /// close.
        /// </summary>
        public void ShowNewParentalControlPasswordInput(IMultipleInputWindowViewModel model = null) {
            _showAds = false;
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.EnterNewPassword, null,
                                null, null, 10);

            _view.FirstInput.defaultText = LangResources.ParentalControl.EnterPasswordMessage;

            _view.SecondInput.MessageLabel.text = LangResources.ParentalControl.ConfirmPasswordLabel;
            _view.SecondInput.defaultText = LangResources.ParentalControl.ConfirmPasswordMessage;
            _view.SecondInput.characterLimit = 10;

            _view.SetConfiguration(MultipleInputWindowView.Configuration.SecondInput);

            // The chained assignment gives both the second input and the view's Input the same
            // Password type.
            _view.SecondInput.inputType = _view.Input.inputType =
                UIInput.InputType.Password;

            _view.SetModel(model);

            ShowView();
        }

        /// <summary>
        /// Adds a third, unmasked email field of up to 254 characters next to the two masked
        /// password fields, whose limit is 10.
        /// </summary>
        public void ShowParentalControlRegistration(IMultipleInputWindowViewModel model = null) {
            _showAds = false;

            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.EnterPasswordLabel,
                                null, null, null, 10);

            _view.SetConfiguration(MultipleInputWindowView.Configuration.SecondInput);

            _view.FirstInput.defaultText = LangResources.ParentalControl.EnterPasswordMessage;

            _view.SecondInput.MessageLabel.text = LangResources.ParentalControl.ConfirmPasswordLabel;
            _view.SecondInput.defaultText = LangResources.ParentalControl.ConfirmPasswordMessage;
            _view.SecondInput.characterLimit = 10;

            _view.ThirdInput.MessageLabel.text = LangResources.ParentalControl.EnterEmailLabel;
            _view.ThirdInput.defaultText = LangResources.ParentalControl.EnterEmailMessage;
            _view.ThirdInput.characterLimit = 254;

            _view.SecondInput.inputType = _view.Input.inputType =
                UIInput.InputType.Password;

            _view.SetModel(model);

            ShowView();
        }

        /// <summary>
        /// Asks for the current password, then a new one, with both fields masked.
        /// </summary>
        public void ShowUserAuthPasswordInput(IMultipleInputWindowViewModel model = null) {
            _showAds = false;
            _view.SetParameters(LangResources.Options.ChangeAuthPassword, LangResources.Options.CurrentPasswordLabel);
            _view.SetConfiguration(MultipleInputWindowView.Configuration.SecondInput);

            _view.FirstInput.defaultText = LangResources.Options.CurrentPasswordMessage;

            _view.SecondInput.MessageLabel.text = LangResources.Options.NewPasswordLabel;
            _view.SecondInput.defaultText = LangResources.Options.NewPasswordMessage;
            _view.SecondInput.characterLimit = 10;

            _view.SecondInput.inputType = _view.Input.inputType =
                UIInput.InputType.Password;

            _view.SetModel(model);
            ShowView();

            // Only an exact Second value moves focus to the new-password field. A model carrying
            // First | Second (3) fails this equality and leaves focus unchanged. Selection runs
            // after ShowView, once the window is displayed.
            if (model != null && model.Errors == Errors.Second) {
                _view.SecondInput.Select(true);
            }
        }

        public void ShowEmailRegistration(IMultipleInputWindowViewModel model = null) {
            _showAds = false;
            _view.SetParameters(LangResources.MainMenu.EmailRegistration, LangResources.MainMenu.EnterEmailLabel);
            _view.SetConfiguration(MultipleInputWindowView.Configuration.SecondInput);

            // Replacing the list drops any earlier change delegates before the nickname prefill is
            // added. ViewOnClosed sets it to null again, so the prefill does not carry into other
            // flows.
            _view.FirstInput.onChange = new List<EventDelegate>();
            EventDelegate.Add(_view.FirstInput.onChange, () => {
                                                if (_view.FirstInput.isSelected) {
                                                    _view.SecondInput.Value =
                                                        _view.FirstInput.Value.Substring(0,
                                                                                         Mathf.Max(0,
                                                                                                   _view.FirstInput.Value
                                                                                                       .IndexOf('@')));
                                                }
                                            });

            _view.FirstInput.defaultText = LangResources.MainMenu.EnterEmailMessage;
            _view.FirstInput.keyboardType = UIInput.KeyboardType.EmailAddress;
            _view.FirstInput.validation = UIInput.Validation.None;

            _view.SecondInput.MessageLabel.text = LangResources.MainMenu.EnterNicknameLabel;
            _view.SecondInput.defaultText = LangResources.MainMenu.EnterNicknameMessage;
            // The nickname limit comes from the server setup settings, not from a constant.
            _view.SecondInput.characterLimit = ToolsService.SetupProtocolSettings.MaxNicknameLength;
            _view.SecondInput.validation = UIInput.Validation.Username;

            // Sets both fields to Standard, so neither is masked even if an earlier flow masked
            // them.
            _view.SecondInput.inputType = _view.FirstInput.inputType =
                UIInput.InputType.Standard;

            _view.SetModel(model);

            ShowView();
        }

        /// <summary>
        /// The optional email is passed to SetParameters alongside the label. The two configuration
        /// flags are OR-combined to show both the second input and the neutral button, which offers
        /// registration.
        /// </summary>
        public void ShowEmailLogin(IMultipleInputWindowViewModel model = null, String email = null) {
            _showAds = false;
            _view.SetParameters(LangResources.Messages.Login, LangResources.MainMenu.EnterEmailLabel, email);
            _view.SetConfiguration(MultipleInputWindowView.Configuration.SecondInput |
                                   MultipleInputWindowView.Configuration.NeutralButton);

            _view.NeutralButton.Text = LangResources.MainMenu.RegistrationButton;

            _view.FirstInput.defaultText = LangResources.MainMenu.EnterEmailMessage;
            _view.FirstInput.inputType = UIInput.InputType.Standard;
            _view.FirstInput.validation = UIInput.Validation.None;

            _view.SecondInput.MessageLabel.text = LangResources.MainMenu.EnterPasswordLabel;
            _view.SecondInput.defaultText = LangResources.MainMenu.EnterPasswordMessage;
            _view.SecondInput.inputType = UIInput.InputType.Password;
            _view.SetModel(model);
            ShowView();
        }

        /// <summary>
        /// Selects only the first-input configuration and changes no field properties.
        /// </summary>
        public void ShowSendConfirmationCodeAgain() {
            _showAds = false;
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.ResendConfirmationCode);
            _view.SetConfiguration(MultipleInputWindowView.Configuration.FirstInput);

            ShowView();
        }

        /// <summary>
        /// Only a Positive close copies the field values into the shared model, with Errors reset
        /// to Ok, and calls Close(). Every button then clears the prefill handler, restores ads,
        /// clears the view and notifies the subscriber. The values are read before _view.Clear(),
        /// so moving that call earlier would lose them.
        /// </summary>
        private void ViewOnClosed(WindowButtonType windowButtonType) {
            if (windowButtonType == WindowButtonType.Positive) {
                _multipleInputWindowViewModel.Initialize(_view.FirstInput.value, _view.SecondInput.value,
                                                         _view.ThirdInput.value, Errors.Ok);

                Close();
            }

            _view.FirstInput.onChange = null;
            _showAds = true;

            _view.Clear();
            OnClosed(windowButtonType, _multipleInputWindowViewModel);
        }

        /// <summary>
        /// Passes the button and model to the one stored handler. With no subscriber, the close
        /// goes unreported.
        /// </summary>
        private void OnClosed(WindowButtonType button, IMultipleInputWindowViewModel model) {
            if (_closed != null) {
                _closed(button, model);
            }
        }

        #region IMultipleInputWindowController Members

        /// <summary>
        /// Adding replaces the stored handler instead of combining, so only the most recent
        /// subscriber is called. Removing uses delegate subtraction, which empties the field when
        /// that same handler is passed.
        /// </summary>
        public event Action<WindowButtonType, IMultipleInputWindowViewModel> Closed {
            add { _closed = value; }
            remove { _closed -= value; }
        }

        #endregion
    }
}
