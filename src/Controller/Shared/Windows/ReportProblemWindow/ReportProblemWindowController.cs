/*
 * Collects a problem report, a message and an email, for either a general or an update problem.
 * With a valid email it sends the report, closes through the base handler and shows a confirmation
 * whose positive button opens a support page. With an invalid email it shows a warning that
 * carries the entered data: confirming still sends, while declining reopens the input. The report
 * type is stored when the window is shown and used by both send paths.
 */
using System;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Enums.View;
using Planet.Service.ModalWindowsService;
using Planet.Tools;
using Planet.View;
using Planet.View.Shared.Windows.ReportProblemView;
using UnityEngine;

namespace Planet.Controller.Shared.Windows.ReportProblemWindow
{
    internal class ReportProblemWindowController : InputWindowController, IReportProblemWindowController
    {
        private readonly IReportProblemView _view;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Set by each Show method before the view opens and read whenever a report is sent.
        /// </summary>
        private ProblemReportType _type;

        public ReportProblemWindowController(IViewStack viewStack, IReportProblemView view, IModalViewStack modalViewStack,
            AdsTools.IAdsToolsController adsToolsController, IWindowsService windowsService)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
            _windowsService = windowsService;

            // The view's three-argument Closed event (button, message, email) is handled by the
            // private ViewOnClosed below.
            _view.Closed += ViewOnClosed;
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        public void ShowProblemReport(string initialEmail = null)
        {
            _type = ProblemReportType.General;
            // A null email becomes an empty string, so the field starts empty.
            SetParameters(Messages.ProblemReportTitle, Messages.EnterMessage, Messages.EmailForFeedback, initialEmail ?? string.Empty,  Messages.ReportTheProblem, Planet.Enums.LangResources.Windows.Cancel);
            ShowView(true);
        }

        public void ShowUpdateProblem(string initialEmail = null)
        {
            _type = ProblemReportType.Update;
            SetParameters(Messages.UpdateProblemTitle, Messages.DescribeYourProblem, Messages.EnterYourEmail,
                initialEmail ?? string.Empty, Messages.Send, Planet.Enums.LangResources.Windows.Cancel);
            ShowView(true);
        }

        private void DialogWindowControllerOnClosed(WindowButtonType windowButtonType)
        {
            // The handler unsubscribes itself so it runs once per confirmation; it is subscribed
            // again before each ShowProblemReportConfirm.
            _windowsService.DialogWindowController.Closed -= DialogWindowControllerOnClosed;

            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    UnityEngine.Application.OpenURL("http://support.example/content/support-form?platform=googleplay");
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    break;
            }
        }

        private void ReportProblemIncorrectEmailDialogClosed(WindowButtonType windowButtonType, object reportData)
        {
            _windowsService.DialogWindowController.ClosedWithArg -= ReportProblemIncorrectEmailDialogClosed;
            // Gets back the object that was passed to ShowReportProblemIncorrectEmailDialog,
            // normally a Couple of email and message; any other type becomes null.
            var reportDataCastedObject = reportData as Couple<string, string>;
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    {
                        // Positive means send anyway: the input window is closed through the base
                        // handler even when no data came back, but then nothing is sent.
                        base.ViewOnClosed(windowButtonType);
                        if (reportDataCastedObject != null)
                        {
                            ProblemReportSender.SendReportAProblem(reportDataCastedObject.First, reportDataCastedObject.Second, _type);
                            _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                            _windowsService.DialogWindowController.ShowProblemReportConfirm();
                        }
                        break;
                    }
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    if (reportDataCastedObject == null)
                    {
                        // Negative or Neutral reopens the input window, prefilled with the entered
                        // email when the data came back.
                        Show();
                    }
                    else
                    {
                        Show(reportDataCastedObject.First);
                    }
                    break;
            }
        }

        private void ViewOnClosed(WindowButtonType windowButtonType, string message, string email)
        {
            // Both texts are trimmed before the check and the send; Trim on a null string would
            // throw.
            message = message.Trim();
            email = email.Trim();
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    if (IsValid(email))
                    {
                        ProblemReportSender.SendReportAProblem(email, message, _type);
                        base.ViewOnClosed(windowButtonType);
                        _windowsService.DialogWindowController.Closed += DialogWindowControllerOnClosed;
                        _windowsService.DialogWindowController.ShowProblemReportConfirm();
                    }
                    else
                    {
                        var coupleToResendData = new Couple<string, string>(email, message);

                        // The ClosedWithArg handler removes itself when the warning closes, so
                        // each invalid attempt has exactly one handler.
                        _windowsService.DialogWindowController.ClosedWithArg += ReportProblemIncorrectEmailDialogClosed;
                        _windowsService.DialogWindowController.ShowReportProblemIncorrectEmailDialog(coupleToResendData);
                    }
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    base.ViewOnClosed(windowButtonType);
                    break;
                default:
                    // Any button value other than the three handled ones throws.
                    throw new ArgumentOutOfRangeException("windowButtonType");
            }
        }

        private bool IsValid(string emailAddress)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(emailAddress, "\\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        private void SetParameters(string windowName, string message, string emailLabel, string initialEmail, string positiveButton,
           string negativeButton)
        {
            _view.SetParameters(windowName, message, emailLabel, initialEmail, positiveButton, negativeButton);
        }

        /// <summary>
        /// Used to reopen the window after the warning, setting the feedback label and the given
        /// email.
        /// </summary>
        private void Show(string email = null)
        {
            _view.SetParameters(Messages.EmailForFeedback, email);
            ShowView(true);
        }
    }
}
