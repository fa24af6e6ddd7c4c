/*
 * Shows short text-only messages at the end of a review flow, each with an empty title and no ads.
 * Each method sets the message on the view and then shows it through the base message window
 * controller.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Enums;
using static Planet.Enums.LangResources;
using Planet.Service.Tools;
using Planet.View;
using Planet.View.Shared.Windows.MessageWindow;

namespace Planet.Controller.Shared.Windows.RateUsWindow
{
    public class FancyMessageWindowController : MessageWindowController, IFancyMessageWindowController
    {
        private readonly IFancyMessageWindowView _view;

        public FancyMessageWindowController(IViewStack viewStack, IModalViewStack modalViewStack,
            IFancyMessageWindowView view, IToolsService toolsService, IAdsToolsController adsToolsController)
            : base(viewStack, modalViewStack, view, toolsService, adsToolsController)
        {
            _view = view;
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        public void ShowBadReviewSentMessage()
        {
            _view.SetParameters(string.Empty, Messages.BadReviewSentMessage);
            ShowView();
        }

        public void ShowThanksForGoodReviewMessage()
        {
            _view.SetParameters(string.Empty, Messages.ThanksForGoodReviewMessage);
            ShowView();
        }

        /// <summary>
        /// The text depends on days: with days 2 and hours 5, both numbers go into the with-day
        /// format. With days 0 or less, only the hours go into the without-day format.
        /// </summary>
        public void ShowFutureBonusMessage(int days, int hours)
        {
            _view.SetParameters(string.Empty, days > 0
                ? string.Format(Messages.FutureBonusWithDay, days, hours)
                : string.Format(Messages.FutureBonusWithoutDay, hours));
            ShowView();
        }
    }
}
