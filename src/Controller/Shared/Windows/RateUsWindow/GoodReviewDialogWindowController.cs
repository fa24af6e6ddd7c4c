/*
 * Shows the dialog that asks a player who rated well to rate the game in the store, with ads
 * turned off. Button handling is left to the inherited dialog controller.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using static Planet.Enums.LangResources;
using Planet.View;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.Controller.Shared.Windows.RateUsWindow
{
    public class GoodReviewDialogWindowController : DialogWindowController, IGoodReviewDialogWindowController
    {
        private readonly IGoodReviewDialogWindowView _view;

        public GoodReviewDialogWindowController(IViewStack viewStack, IGoodReviewDialogWindowView view, IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        protected override bool ShowAds
        {
            get { return false; }
        }

        public void ShowDialog()
        {
            // The store name is inserted into the localized message as its first format argument;
            // the title is left empty.
            _view.SetParameters(string.Empty, string.Format(Messages.GoodReviewMessage, "Google Play"), Planet.Enums.LangResources.Windows.RateNow);
            ShowView();
        }
    }
}
