/*
 * Declares the modal input window: each Show method opens one kind of prompt, some taking a
 * current value, limits or suggestions as arguments. Closed reports the pressed WindowButtonType
 * together with a string.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.View;

namespace Planet.Controller.Shared.Windows.InputWindow {
    public interface IInputWindowController : IModalBaseViewController {
        event Action<WindowButtonType, string> Closed;
        void ShowChunkTitleInputDialog(string currentName);
        void ShowNewEmailInput();
        void ShowParentalPasswordInput();
        void ShowSendConfirmationCodeAgain(string parentalControlEmail);
        void ShowAverageFPSIntervalInput();
        void ShowNicknameInput(string nickname, int maxChars, List<string> suggestedNicknames, bool showMessage = true);
        void ShowCreateNewGameInput();
    }
}
