/*
 * Modal "please wait" spinner that can be raised while other views stay on screen. Show sets the
 * caption by waiting type and records a priority. If the spinner is not already up, it takes
 * escape handling, tells the top modal view (or, failing that, the top ordinary view) that a modal
 * window appeared, and shows. Close reverses these steps in the same order of stacks. Closing is
 * refused when the caller's priority is lower than the one the spinner was shown with. Escape
 * closes at the lowest priority and reports the interrupted waiting type.
 */
using System;
using Planet.View;
using Planet.Enums;
using Planet.Scripts.Enums.View;
using Planet.Tools;
using Planet.View.Shared.SpinnerView;

namespace Planet.Controller.Shared.Spinner
{
    public class SpinnerController : ModalViewController, ISpinnerController
    {
        private readonly ISpinnerView _spinnerView;
        private SpinnerPriority _spinnerPriority;
        private WaitingType _waitingType;

        public SpinnerController(ISpinnerView view, IViewStack viewStack, IModalViewStack modalViewStack)
            : base(viewStack, modalViewStack, null, view)
        {
            _spinnerView = view;
        }

        public event Action<WaitingType> Interrupted;

        /// <summary>
        /// Priority gate: a spinner shown with a higher priority stays up when a caller passes a
        /// lower one. For example, shown with some priority above None, a Close() with the default
        /// None returns without closing.
        /// </summary>
        public void Close(SpinnerPriority spinnerPriority = SpinnerPriority.None)
        {
            if (_spinnerPriority > spinnerPriority)
            {
                return;
            }

            Close(false);
        }

        /// <summary>
        /// Waiting type and priority are stored even when the spinner is already visible. A second
        /// Show therefore updates the caption and can raise or lower the priority without
        /// re-notifying the stacks.
        /// </summary>
        public void Show(WaitingType waitingType = WaitingType.None, long waitingSeconds = 3, SpinnerPriority spinnerPriority = SpinnerPriority.None)
        {
            _waitingType = waitingType;
            _spinnerPriority = spinnerPriority;

            switch (waitingType)
            {
                case WaitingType.None:
                    _spinnerView.SetParameters(string.Empty, waitingSeconds);
                    break;
                case WaitingType.Connecting:
                    _spinnerView.SetParameters(LangResources.Common.Connecting, waitingSeconds);
                    break;
                case WaitingType.Teleporting:
                    // Only teleporting passes a third text to the view.
                    _spinnerView.SetParameters(LangResources.Common.Teleportation, waitingSeconds, LangResources.Common.QuitToTitle);
                    break;
                case WaitingType.Respawning:
                    _spinnerView.SetParameters(LangResources.Common.Respawning, waitingSeconds);
                    break;
                case WaitingType.Saving:
                    _spinnerView.SetParameters(LangResources.Common.Saving, waitingSeconds);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("waitingType");
            }

            SLogger.LogToReport(SLogger.LogComponents.GUI, string.Format("Spinner show [waitingType:{0}; priority: {1}]", waitingType, spinnerPriority));

            // Stops here when already shown, so the stack notification and escape capture happen
            // once per visible period.
            if (View.IsShown)
            {
                return;
            }

            ProcessEscape(true);

            // Only one view is told about the modal window: the top of the modal stack if any,
            // otherwise the top of the ordinary stack.
            if (ModalViewStack.Any())
            {
                ModalViewStack.Peek().OnModalWindowShown();
            }
            else if (ViewStack.Any())
            {
                ViewStack.Peek().OnModalWindowShown();
            }

            View.Show();
        }

        public override void Close(bool forcibly = false)
        {
            if (View.IsShown)
            {
                SLogger.LogToReport(SLogger.LogComponents.GUI, "Spinner close");

                if (ModalViewStack.Any())
                {
                    ModalViewStack.Peek().OnModalWindowClosed();
                }
                else if (ViewStack.Any())
                {
                    ViewStack.Peek().OnModalWindowClosed();
                }

                View.Close();
                ProcessEscape(false);
                // Priority is reset only on a real close, so the next Show starts from a clean
                // state.
                _spinnerPriority = SpinnerPriority.None;
            }
        }

        protected override void OnEscapePressed()
        {
            // This Close still applies the priority gate, so a higher-priority spinner stays
            // visible. Interrupted is raised either way.
            Close(SpinnerPriority.None);
            if (Interrupted != null)
            {
                Interrupted(_waitingType);
            }
        }
    }
}
