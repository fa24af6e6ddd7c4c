/*
 * Gives callers one shared controller per kind of modal window. Each property creates its
 * controller through the view controller factory on first read and caches it in a field
 * afterwards. HideOpenedWindows reads those fields directly, so it acts only on controllers that
 * already exist and are shown, and never creates one just to hide it. Whether a modal is open is
 * read from the modal view stack, not from the controllers.
 */
using Planet.Controller;
using Planet.Controller.Shared.Windows.DialogCheckboxWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.Windows.RateUsWindow;
using Planet.Controller.GenderAgeSelection;
using Planet.Controller.MultipleInputWindow;
using Planet.Controller.Shared.Windows.SliderWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsCheckboxDialogWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
using Planet.View;
using Planet.Controller.MainMenu.UpdateWindow;

namespace Planet.Service.ModalWindowsService
{
	class WindowsService : IWindowsService
	{
		/// <summary>
		/// Used here only to count the open modal views.
		/// </summary>
		private readonly IModalViewStack _modalViewStack;

		/// <summary>
		/// Source of every controller; each Create method runs on the first read of its property,
		/// and runs again later only if it returned null.
		/// </summary>
		private readonly IViewControllerFactory _viewControllerFactory;

		/// <summary>
		/// Each controller field stays null until its property is first read.
		/// </summary>
		private IDialogCheckboxWindowController _dialogCheckboxWindowController;

		private IRateUsWindowController _rateUsWindowController;

		private IGoodReviewDialogWindowController _goodReviewDialogWindowController;

		private IDialogWindowController _dialogWindowController;

		private IGenderAgeSelectionWindowController _genderAgeSelectionWindowController;

		private IInputWindowController _inputWindowController;

		private IMessageWindowController _messageWindowController;

		private IMultipleInputWindowController _multipleInputWindowController;

		private IBadReviewInputWindowController _badReviewInputWindowController;

		private ISliderWindowController _sliderWindowController;

		private IThreeButtonsCheckboxDialogWindowController _threeButtonsCheckboxDialogWindowController;

		private IThreeButtonsDialogWindowController _threeButtonsDialogWindowController;

		private IUpdateWindowController _updateWindowController;

        private IFancyMessageWindowController _fancyMessageWindowController;

		public WindowsService(IViewControllerFactory viewControllerFactory, IModalViewStack modalViewStack)
		{
			_viewControllerFactory = viewControllerFactory;
			_modalViewStack = modalViewStack;
		}

        /// <summary>
        /// The ?? expression either returns the cached controller or creates, stores and returns
        /// one in a single step; every property below repeats this pattern.
        /// </summary>
        public IFancyMessageWindowController FancyMessageWindowController
        {
            get
            {
                return _fancyMessageWindowController
                    ?? (_fancyMessageWindowController = _viewControllerFactory.CreateFancyMessageWindowController());
            }
        }

        public IGoodReviewDialogWindowController GoodReviewDialogWindowController
		{
			get
			{
				return _goodReviewDialogWindowController
					?? (_goodReviewDialogWindowController = _viewControllerFactory.CreateGoodReviewDialogWindowController());
			}
		}

		public IRateUsWindowController RateUsWindowController
		{
			get
			{
				return _rateUsWindowController
					?? (_rateUsWindowController = _viewControllerFactory.CreateRateUsWindowController());
			}
		}

		public IDialogCheckboxWindowController DialogCheckboxWindowController
		{
			get
			{
				return _dialogCheckboxWindowController
					?? (_dialogCheckboxWindowController = _viewControllerFactory.CreateDialogCheckboxWindowController());
			}
		}

		public IDialogWindowController DialogWindowController
		{
			get
			{
				return _dialogWindowController
					?? (_dialogWindowController = _viewControllerFactory.CreateDialogWindowController());
			}
		}

		public IGenderAgeSelectionWindowController GenderAgeSelectionWindowController
		{
			get
			{
				return _genderAgeSelectionWindowController
					?? (_genderAgeSelectionWindowController = _viewControllerFactory.CreateGenderAgeSelectionWindowController());
			}
		}

		public IInputWindowController InputWindowController
		{
			get
			{
				return _inputWindowController
					?? (_inputWindowController = _viewControllerFactory.CreateInputWindowController());
			}
		}

		/// <summary>
		/// True while the stack holds at least one view, whichever code pushed it.
		/// </summary>
		public bool IsAnyModalWindowShown { get { return _modalViewStack.Count > 0; } }

		public IMessageWindowController MessageWindowController
		{
			get
			{
				return _messageWindowController
					?? (_messageWindowController = _viewControllerFactory.CreateMessageWindowController());
			}
		}

		public IMultipleInputWindowController MultipleInputWindowController
		{
			get
			{
				return _multipleInputWindowController
					?? (_multipleInputWindowController = _viewControllerFactory.CreateMultipleInputWindowController());
			}
		}

		public IBadReviewInputWindowController BadReviewInputWindowController
		{
			get
			{
				return _badReviewInputWindowController
					?? (_badReviewInputWindowController = _viewControllerFactory.CreateBadReviewInputWindowController());
			}
		}

		public ISliderWindowController SliderWindowController
		{
			get
			{
				return _sliderWindowController
					?? (_sliderWindowController = _viewControllerFactory.CreateSliderWindowController());
			}
		}

		public IThreeButtonsCheckboxDialogWindowController ThreeButtonsCheckboxDialogWindowController
		{
			get
			{
				return _threeButtonsCheckboxDialogWindowController
					?? (_threeButtonsCheckboxDialogWindowController = _viewControllerFactory.CreateThreeButtonsCheckboxDialogWindowController());
			}
		}

		public IThreeButtonsDialogWindowController ThreeButtonsDialogWindowController
		{
			get
			{
				return _threeButtonsDialogWindowController
					?? (_threeButtonsDialogWindowController = _viewControllerFactory.CreateThreeButtonsDialogWindowController());
			}
		}

		public IUpdateWindowController UpdateWindowController
		{
			get
			{
				return _updateWindowController
					?? (_updateWindowController = _viewControllerFactory.CreateUpdateWindowController());
			}
		}

        /// <summary>
        /// Checks each created controller's IsShown before calling Hide, so windows that are hidden
        /// or were never used are left alone.
        /// </summary>
        public void HideOpenedWindows()
        {
            if (_goodReviewDialogWindowController != null && _goodReviewDialogWindowController.IsShown)
            {
                _goodReviewDialogWindowController.Closed += null;
                _goodReviewDialogWindowController.ClosedWithArg += null;
                _goodReviewDialogWindowController.Hide();
            }

            if (_fancyMessageWindowController != null && _fancyMessageWindowController.IsShown)
            {
                _fancyMessageWindowController.Closed += null;
                _fancyMessageWindowController.ClosedWithArg += null;
                _fancyMessageWindowController.Hide();
            }

            // The rate-us, input, bad-review, multiple-input and slider controllers are handled
            // here through Closed and Hide only, with no ClosedWithArg step.
            if (_rateUsWindowController != null && _rateUsWindowController.IsShown)
            {
                _rateUsWindowController.Closed += null;
                _rateUsWindowController.Hide();
            }

            if (_dialogCheckboxWindowController != null && _dialogCheckboxWindowController.IsShown)
            {
                _dialogCheckboxWindowController.Closed += null;
                _dialogCheckboxWindowController.ClosedWithArg += null;
                _dialogCheckboxWindowController.Hide();
            }

            if (_dialogWindowController != null && _dialogWindowController.IsShown)
            {
                _dialogWindowController.Closed += null;
                _dialogWindowController.ClosedWithArg += null;
                _dialogWindowController.Hide();
            }

            if (_inputWindowController != null && _inputWindowController.IsShown)
            {
                _inputWindowController.Closed += null;
                _inputWindowController.Hide();
            }

            if (_messageWindowController != null && _messageWindowController.IsShown)
            {
                _messageWindowController.Closed += null;
                _messageWindowController.ClosedWithArg += null;
                _messageWindowController.Hide();
            }

            if (_badReviewInputWindowController != null && _badReviewInputWindowController.IsShown)
            {
                _badReviewInputWindowController.Closed += null;
                _badReviewInputWindowController.Hide();
            }

            if (_multipleInputWindowController != null && (_multipleInputWindowController).IsShown)
            {
                _multipleInputWindowController.Closed += null;
                _multipleInputWindowController.Hide();
            }

            if (_sliderWindowController != null && (_sliderWindowController).IsShown)
            {
                _sliderWindowController.Closed += null;
                _sliderWindowController.Hide();
            }

            if (_threeButtonsDialogWindowController != null && (_threeButtonsDialogWindowController).IsShown)
            {
                _threeButtonsDialogWindowController.Closed += null;
                _threeButtonsDialogWindowController.ClosedWithArg += null;
                _threeButtonsDialogWindowController.Hide();
            }
        }
	}
}
