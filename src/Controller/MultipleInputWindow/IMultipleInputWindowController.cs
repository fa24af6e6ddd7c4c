/*
 * A modal window with several input forms: email confirmation and login, registration, parental
 * control and auth passwords. Every form closes through one Closed event carrying the button and
 * the view model. Most Show calls take an optional model, which defaults to null.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using Planet.Model.View.Windows;

namespace Planet.Controller.MultipleInputWindow
{
    public interface IMultipleInputWindowController : IModalBaseViewController
    {
        event Action<WindowButtonType, IMultipleInputWindowViewModel> Closed;
        void ShowEmailConfirmationInput();
        void ShowNewParentalControlPasswordInput(IMultipleInputWindowViewModel model = null);
        void ShowParentalControlRegistration(IMultipleInputWindowViewModel model = null);
        /// <summary>
        /// Besides the model, this one takes an email, which also defaults to null.
        /// </summary>
        void ShowEmailLogin(IMultipleInputWindowViewModel model = null, string email = null);
        void ShowEmailRegistration(IMultipleInputWindowViewModel model = null);
        void ShowUserAuthPasswordInput(IMultipleInputWindowViewModel model = null);
        void ShowSendConfirmationCodeAgain();
    }
}
