/*
 * Configures and shows the shared two-field input window that collects feedback after a low
 * rating. It fills in the window texts and sets the first field to an email keyboard. Validation
 * is turned off on both fields, then the optional model is attached and the view is shown through
 * the base controller. Ads are turned off, and what happens on close is left to the inherited
 * controller.
 */
using Planet.Controller.MultipleInputWindow;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Model.View.Windows;
using Planet.Service.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View;
using Planet.View.Shared.Windows.MultipleInputWindow;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.RateUsWindow
{
    public class BadReviewInputWindowController : MultipleInputWindowController, IBadReviewInputWindowController
    {
        /// <summary>
        /// The same view passed to the base, kept with its specific type so SetParameters,
        /// FirstInput and SecondInput can be reached.
        /// </summary>
        private readonly IBadReviewInputWindowView _view;

        public BadReviewInputWindowController(IBadReviewInputWindowView view, IViewStack viewStack,
            IModalViewStack modalViewStack, AdsTools.IAdsToolsController adsToolsController,
            IMultipleInputWindowViewModel multipleInputWindowViewModel, IToolsService toolsService) : base(view, viewStack,
            modalViewStack, adsToolsController, multipleInputWindowViewModel, toolsService)
        {
            _view = view;
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        public void ShowInput(IMultipleInputWindowViewModel model = null)
        {
            _view.SetParameters(Messages.BadReviewMessage, Planet.Enums.LangResources.MainMenu.EnterEmailLabel, Planet.Enums.LangResources.MainMenu.EnterEmailMessage,
                Planet.Enums.LangResources.Windows.Send);

            _view.FirstInput.keyboardType = UIInput.KeyboardType.EmailAddress;
            _view.FirstInput.validation = UIInput.Validation.None;
            _view.SecondInput.validation = UIInput.Validation.None;

            // Both fields get the standard input type in one chained assignment.
            _view.FirstInput.inputType = _view.SecondInput.inputType = UIInput.InputType.Standard;

            // The model is set after the fields are configured and before ShowView; a null model
            // is passed to the view as given.
            _view.SetModel(model);
            ShowView();
        }
    }
}
