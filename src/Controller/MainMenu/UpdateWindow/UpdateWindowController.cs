/*
 * Shows the update prompt with three buttons and records which button closed it. Show stores the
 * update urgency and fills in the texts supplied by the server. On close, the button, the urgency
 * and the scroll position are logged as one analytics event. The base close logic then runs,
 * followed by this class's Closed event, which also carries the urgency.
 */
namespace Planet.Controller.MainMenu.UpdateWindow
{
    using System;
    using System.Collections.Generic;
    using Enums;
    using Enums.View;
    using Model.View.GameConfiguration;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;
    using Planet.View;
    using Planet.View.MainMenu.UpdateWindow;
    using Planet.View.Shared.Windows.ThreeButtonDialogWindow;

    internal class UpdateWindowController : ThreeButtonsDialogWindowController, IUpdateWindowController
    {
        private readonly IUpdateWindowView _view;

        private ClientUpdateUrgency _clientUpdateUrgency;

        public UpdateWindowController(IViewStack viewStack, IUpdateWindowView view, IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
            // Switches the shared three-button view to its layout with a neutral button, which is
            // used here for "Later".
            _view.SetConfiguration(ThreeButtonsDialogWindowView.Configuration.NeutralButton);
        }

        /// <summary>
        /// Hides the base class's event of the same name, so subscribers through this type also
        /// receive the urgency.
        /// </summary>
        public new event Action<WindowButtonType, ClientUpdateUrgency> Closed;

        public void Show(ClientUpdateUrgency clientUpdateUrgency, LocalizationCaptions serverUpdateInfo)
        {
            _clientUpdateUrgency = clientUpdateUrgency;

            _view.SetParameters(serverUpdateInfo.Top, serverUpdateInfo.Bottom, LangResources.Windows.Update, LangResources.Common.NeedHelp, LangResources.Common.Later);
            ShowView();
        }

        protected override void ViewOnClosed(WindowButtonType windowButtonType)
        {
            string windowButton;

            // Maps each button to a fixed label for analytics: Positive is Update, Negative is
            // Need help and Neutral is Later. Any other value throws before anything is logged.
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    windowButton = "Update";
                    break;
                case WindowButtonType.Negative:
                    windowButton = "Need help?";
                    break;
                case WindowButtonType.Neutral:
                    windowButton = "Later";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }

            const string EventRequestedByUser = "UpdateWindowClosed";
            var parameters = new Dictionary<string, string>
            {
                { "Button", windowButton },
                { "Urgency", _clientUpdateUrgency.ToString() },
                { "ReadingPercentage", _view.ScrollBarValue.ToString() }
            };
            AnalyticsWrapper.LogEventWithParameters(EventRequestedByUser, parameters);

            // Logging happens before the base close and this class's own event, so the event is
            // recorded even if a subscriber fails.
            base.ViewOnClosed(windowButtonType);
            OnClosed(windowButtonType, _clientUpdateUrgency);
        }

        private void OnClosed(WindowButtonType windowButtonType, ClientUpdateUrgency updateUrgency)
        {
            var handler = Closed;
            if (handler != null)
            {
                handler(windowButtonType, updateUrgency);
            }
        }
    }
}
