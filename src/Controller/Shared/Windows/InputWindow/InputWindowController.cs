/*
 * Asks the player for one line of text through a modal input window. Each Show method passes a
 * header, message, initial text, captions, a character limit and two flags to the view, and some
 * then adjust the input widget's default text, input type or validation. When the view reports a
 * button, ViewOnClosed closes the window on Positive, resets the ads flag and validation, and
 * passes the button with the current text to the single subscriber. Hide clears the default text
 * so it does not carry into the next prompt.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Shared.AdsTools;
using Planet.Enums;
using Planet.Enums.View;
using Planet.View;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;

namespace Planet.Controller.Shared.Windows.InputWindow
{
    internal class InputWindowController : ModalViewController, IInputWindowController
    {
        private readonly IInputWindowView _view;
        private Action<WindowButtonType, string> _closed;
        private bool _showAds = true;

        public InputWindowController(
            IViewStack viewStack,
            IInputWindowView view,
            IModalViewStack modalViewStack,
            IAdsToolsController adsToolsController) : base(viewStack, modalViewStack, adsToolsController, view)
        {
            // The view's Closed event is attached on the next line through the IDialogWindowView
            // interface, so ViewOnClosed takes only the button and reads the text from the view
            // itself.
            this._view = view;
            ((IDialogWindowView)this._view).Closed += ViewOnClosed;
        }

        protected override bool ShowAds => base.ShowAds && _showAds;

        public event Action<WindowButtonType,string> Closed
        {
            add
            {
                // Subscribing replaces the previous listener, while removal takes out only the
                // delegate passed.
                _closed = null;
                _closed += value;
            }
            remove { _closed -= value; }
        }

        public void ShowChunkTitleInputDialog(string currentName)
        {
            this._view.SetParameters(
                LangResources.Messages.EnterChunkTitle, null, currentName, LangResources.Windows.Ok, LangResources.Windows.Cancel,
                0, true, true);
            ShowView();
        }

        public void ShowNewEmailInput()
        {
            _showAds = false;
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.EnterNewEmail,
                null, null , null , 0 , true , false);
            ShowView();
        }

        public void ShowCreateNewGameInput()
        {
            // 32 goes in the limit slot that ShowNicknameInput fills with maxChars; the hint is
            // set afterwards as the widget's default text and is cleared again in Hide.
            _view.SetParameters(LangResources.SinglePlayer.NewWorld, null, null, null, null, 32, false, true);
            _view.Input.defaultText = LangResources.SinglePlayer.EnterWorldName;
            ShowView();
        }

        public void ShowParentalPasswordInput()
        {
            _showAds = false;
            _view.SetParameters(LangResources.ParentalControl.Name, LangResources.ParentalControl.EnterYourPassword, 
                null, null, null, 0, true, false);

            // The input type is set after SetParameters, presumably so the password masking is not
            // overwritten. It is restored to Standard when the window is hidden.
            _view.Input.inputType = UIInput.InputType.Password;
            ShowView();
        }

        public void ShowAverageFPSIntervalInput()
        {
            _view.SetParameters(LangResources.Messages.EnterAverageFPSInterval, null,  null, null, null, 0, true, false);
            // Set explicitly so this prompt shows plain text whatever input type an earlier
            // prompt, such as the parental password, left behind.
            _view.Input.inputType = UIInput.InputType.Standard;
            // The Integer validation is cleared when the prompt is answered, so it does not carry
            // over into the prompt that follows.
            _view.Input.validation = UIInput.Validation.Integer;
            ShowView();
        }

        public void ShowNicknameInput(string nickname, int maxChars, List<string> suggestedNicknames, bool showMessage = true)
        {
            // An empty nickname falls back to the first suggestion: null with suggestions Bob7 and
            // Star gives Bob7. With no suggestions, or with a non-empty nickname, the given value
            // is used.
            if (string.IsNullOrEmpty(nickname) && suggestedNicknames != null && suggestedNicknames.Count > 0)
            {
                nickname = suggestedNicknames[0];
            }

            _showAds = false;
            _view.SetParameters(LangResources.Messages.EnterNameLabel,
                showMessage ? LangResources.Messages.EnterNameMessage : null, nickname, null, null, maxChars, true, true);
            _view.Input.defaultText = LangResources.Messages.EnterNameLabel;
            ShowView();
        }

        public void ShowSendConfirmationCodeAgain(string parentalControlEmail)
        {
            _showAds = false;
            _view.SetParameters(LangResources.ParentalControl.Name,
                LangResources.ParentalControl.ResendConfirmationCode, parentalControlEmail, null, null, 0, true, false);
            ShowView();
        }


        public override void Hide()
        {
            // Cleared before the base Hide so the hint set by the world-name or nickname prompt is
            // not shown by a later prompt that sets none.
            this._view.Input.defaultText = null;
            base.Hide();
        }

        /// <summary>
        /// As in the dialog controller, a Positive press closes the window here (Negative closes
        /// it as an Escape). The current text is passed for every button.
        /// </summary>
        protected virtual void ViewOnClosed(WindowButtonType windowButtonType)
        {
            if (windowButtonType == WindowButtonType.Positive)
            {
                Close(false);
            }

            _showAds = true;
            // Validation is cleared before listeners run, so a listener that reopens the FPS
            // prompt gets Integer set afresh by that prompt.
            _view.Input.validation = UIInput.Validation.None;
            // The text is passed for every button, including the negative one, so listeners must
            // check the button before using it.
            OnClosed(windowButtonType, _view.InputText);
        }

        private void OnClosed(WindowButtonType button, string text)
        {
            _closed?.Invoke(button, text);
        }
    }
}
