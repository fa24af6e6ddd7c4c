/*
 * Runs a rate-us prompt when the game asks for one, then hands control back through a single
 * stored callback. RateUs counts game starts in the options and decides whether to show the rating
 * dialog. Each window's Closed handler first unsubscribes itself, then either opens the next
 * window and subscribes that window's handler, or ends the flow through RateUsNextAction. A high
 * rating leads to a good-review dialog and a low one to a feedback form, which is revalidated and
 * reshown until it is sent or dismissed. The handlers share the callback, the chosen rating and
 * the form model kept during a send failure.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.MultipleInputWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Enums.View;
using Planet.Model.View.Windows;
using Planet.Service.CrashWatcher;
using Planet.Service.Mail;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Service.Options;
using Planet.Tools;
using Uniject;

namespace Planet.Service.Rate
{
    using UnityEngine;

    public class RateService : IRateService
    {
        private readonly IConnectionManager _connectionManager;
        private readonly ICrashWatcherService _crashWatcherService;
        private readonly IGenericFactory<IMailService> _mailServiceFactory;
        private readonly IOptionsService _optionsService;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Created on first use by the MailService property and reused after that.
        /// </summary>
        private IMailService _mailService;
        /// <summary>
        /// Holds the feedback form's model only while the send-failure message is open, so the form
        /// can reopen with what was typed; it is cleared once reused.
        /// </summary>
        private IMultipleInputWindowViewModel _multipleInputWindowModel;
        /// <summary>
        /// Callback from the latest RateUs call; each flow ends by invoking it once through
        /// RateUsNextAction.
        /// </summary>
        private Action _rateUsNextAction;
        /// <summary>
        /// Rating from the rate-us window, set only for ratings of 3 or below and sent along with
        /// the bad review.
        /// </summary>
        private int _ratingValue;

        public RateService(
            IOptionsService optionsService,
            IWindowsService windowsService, 
            ICrashWatcherService crashWatcherService, 
            IConnectionManager connectionManager,
            IGenericFactory<IMailService> mailServiceFactory)
        {
            _windowsService = windowsService;
            _crashWatcherService = crashWatcherService;
            _connectionManager = connectionManager;
            _mailServiceFactory = mailServiceFactory;
            _optionsService = optionsService;
        }

        private IMailService MailService
        {
            get { return _mailService ?? (_mailService = _mailServiceFactory.Create()); }
        }

        /// <summary>
        /// Example with RateUsPeriod 10 and IsRated false: a stored count of 9 becomes 10, which is
        /// not below the period, so the suppression checks run next.
        /// </summary>
        public void RateUs(Action nextAction)
        {
            _rateUsNextAction = nextAction;

            _optionsService.SetGamesStarted(_optionsService.Options.GamesStarted + 1);

            if (_optionsService.Options.IsRated || _optionsService.Options.GamesStarted < _optionsService.Options.RateUsPeriod)
            {
                RateUsNextAction();
            }
            else
            {

                // When the prompt is held back, the increment is undone so the count stays at the
                // threshold and the very next call checks again instead of waiting a full period.
                if (_crashWatcherService.DontShowRateUs || _connectionManager.DontShowRateUs ||
                    _optionsService.Options.GamesStartedAfterDeath < 2)
                {
                    _optionsService.SetGamesStarted(_optionsService.Options.GamesStarted - 1);
                    RateUsNextAction();
                    return;
                }
            
                // Resets the count so the next prompt needs another RateUsPeriod counted starts.
                _optionsService.SetGamesStarted(0);
                
                _windowsService.RateUsWindowController.ShowRateUsDialog();
                _windowsService.RateUsWindowController.Closed += RateUsOnClosed;
            }
        }

        private void BadReviewOnClosed(
            WindowButtonType windowButtonType,
            IMultipleInputWindowViewModel model)
        {
            // Each handler removes itself first so one close triggers one run; every path that
            // reopens a window subscribes again.
            _windowsService.BadReviewInputWindowController.Closed -= BadReviewOnClosed;

            if (windowButtonType != WindowButtonType.Positive)
            {
                AnalyticsWrapper.LogEventWithParameters(
                    "NegativeReviewClosed",
                    new Dictionary<string, string>
                    {
                        { "Button", windowButtonType.ToString() },
                        { "EmailEntered ", "false" }
                    });
                RateUsNextAction();
                return;
            }

            var email = model.FirstInputText.Trim();
            var feedback = model.SecondInputText.Trim();

            var errors = MultipleInputWindowController.Errors.Ok;

            // The email is optional: only a non-empty, invalid address flags the first field,
            // while empty feedback always flags the second, and both flags can combine.
            if (!MailService.CheckEmail(email) && !String.IsNullOrEmpty(email))
            {
                errors |= MultipleInputWindowController.Errors.First;
            }

            if (String.IsNullOrEmpty(feedback))
            {
                errors |= MultipleInputWindowController.Errors.Second;
            }

            if (errors == MultipleInputWindowController.Errors.Ok)
            {
                if (ProblemReportSender.SendBadReview(email, feedback, _ratingValue))
                {
                    _windowsService.FancyMessageWindowController.ShowBadReviewSentMessage();

                    _windowsService.FancyMessageWindowController.Closed += RateUsMessageWindowControllerOnClosed;
                }
                else
                {
                    // Keeps the entered text but clears error flags, so the reopened form shows no
                    // validation error after a send failure.
                    model.Initialize(
                        email,
                        feedback,
                        null,
                        MultipleInputWindowController.Errors.Ok);

                    _multipleInputWindowModel = model;

                    _windowsService.FancyMessageWindowController.ShowSendEmailFailedMessage();
                    _windowsService.FancyMessageWindowController.Closed += SendBadFeedbackMailErrorWindowControllerOnClosed;
                }

                AnalyticsWrapper.LogEventWithParameters(
                    "NegativeReviewClosed",
                    new Dictionary<string, string>
                    {
                        { "Button", windowButtonType.ToString() },
                        { "EmailEntered ", MailService.CheckEmail(email).ToString().ToLower() }
                    });
            }
            else
            {
                // Example: email "abc" (invalid) and blank feedback give First | Second, and the
                // form is reshown with both fields marked and the trimmed text kept.
                model.Initialize(email, feedback, null, errors);
                _windowsService.BadReviewInputWindowController.ShowInput(model);
                _windowsService.BadReviewInputWindowController.Closed += BadReviewOnClosed;
            }
        }

        private void GoodReviewOnClosed(WindowButtonType buttonType)
        {
            _windowsService.GoodReviewDialogWindowController.Closed -= GoodReviewOnClosed;

            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    // Opens the review page, then thanks the player; the flow ends when that
                    // message closes.
                    Application.OpenURL("market://details?id=com.dorletix.planetofc&reviewId=0");
                    _windowsService.FancyMessageWindowController.ShowThanksForGoodReviewMessage();
                    _windowsService.FancyMessageWindowController.Closed += RateUsMessageWindowControllerOnClosed;
                    break;
                case WindowButtonType.Negative:
                case WindowButtonType.Neutral:
                    RateUsNextAction();
                    break;
                default:
                    // Any button type other than the three handled above throws.
                    throw new ArgumentOutOfRangeException("buttonType");
            }
        }

        private void RateUsMessageWindowControllerOnClosed()
        {
            _windowsService.FancyMessageWindowController.Closed -= RateUsMessageWindowControllerOnClosed;
            RateUsNextAction();
        }

        private void RateUsOnClosed(WindowButtonType buttonType, int rating)
        {
            _windowsService.RateUsWindowController.Closed -= RateUsOnClosed;

            // A rating of 0 counts as dismissing the dialog, even with the positive button.
            if (buttonType == WindowButtonType.Positive && rating != 0)
            {
                AnalyticsWrapper.LogEventWithParameters(
                    "RateUs",
                    new Dictionary<string, string>
                    {
                        { "rating", rating.ToString() }
                    });
                
                // Marking the game as rated makes every later RateUs call skip the prompt.
                _optionsService.SetIsRated(true);

                // Ratings of 4 and up go to the good-review dialog; lower ones open an empty
                // feedback form.
                if (rating > 3)
                {
                    _windowsService.GoodReviewDialogWindowController.ShowDialog();
                    _windowsService.GoodReviewDialogWindowController.Closed += GoodReviewOnClosed;
                }
                else
                {
                    _ratingValue = rating;
                    _windowsService.BadReviewInputWindowController.ShowInput(null);
                    _windowsService.BadReviewInputWindowController.Closed += BadReviewOnClosed;
                }
            }
            else
            {
                // After a dismissal, with the count already reset to 0 in RateUs, the prompt can
                // return after 10 more counted starts.
                _optionsService.SetRateUsPeriod(10);
                RateUsNextAction();
            }
        }

        private void SendBadFeedbackMailErrorWindowControllerOnClosed()
        {
            _windowsService.FancyMessageWindowController.Closed -= SendBadFeedbackMailErrorWindowControllerOnClosed;

            // Reopens the form with the text that failed to send.
            _windowsService.BadReviewInputWindowController.ShowInput(_multipleInputWindowModel);
            _windowsService.BadReviewInputWindowController.Closed += BadReviewOnClosed;

            _multipleInputWindowModel = null;
        }

        /// <summary>
        /// Runs the stored callback and then clears it; each flow path reaches this once.
        /// </summary>
        private void RateUsNextAction()
        {
            _rateUsNextAction.Invoke();
            _rateUsNextAction = null;
        }
    }
}
