/*
 * Runs modal windows on their own stack above the regular view stack. Showing a modal tells the
 * top regular view that a modal opened, hides the modal that was on top, pushes itself, turns on
 * escape handling, shows its view and applies the banner offset. A normal close of the top modal
 * pops it, shows the one beneath again, then hides the closed one and tells the top regular view.
 */
using Planet.View;
using Planet.Controller.Shared;
using Planet.Controller.Shared.AdsTools;

namespace Planet.Controller
{
    public abstract class ModalViewController : OffsettableViewController, IModalBaseViewController
    {
        protected ModalViewController(IViewStack viewStack, IModalViewStack modalViewStack, IAdsToolsController adsToolsController, IOffsettableView view)
            : base(viewStack, adsToolsController, view)
        {
            ModalViewStack = modalViewStack;

            ShowsCloseAdsButton = false;
        }

        protected readonly IModalViewStack ModalViewStack;

        public override void ShowView(bool nonStackable)
        {
            if (ViewStack.Any())
            {
                ViewStack.Peek().OnModalWindowShown();
            }
            if (ModalViewStack.Any())
            {
                ((ModalViewController)ModalViewStack.Peek()).Hide();
            }
            ModalViewStack.Push(this);
            ProcessEscape(true);

            View.Show(ViewStack.Count);

            Subscribe();
            SetAdsState();

            // This repeats the base class's private SetOffset(), because this override does not
            // call base.ShowView.
            if (AdsToolsController.BannerAdsEnabled && AdsToolsController.BannerConfiguration != null)
            {
                SetOffset(AdsToolsController.BannerConfiguration.First, AdsToolsController.BannerConfiguration.Second);
            }
            else
            {
                SetOffset(0, Ads.OffsetDirection.None);
            }
        }
        public override void Close(bool forcibly = false)
        {
            // Current level peculiarity -- switching modal window directly (if several are open).
            bool wasOnTop = ModalViewStack.Peek() == this;

            if (!forcibly)
            {
                if (wasOnTop)
                {
                    var poppedFromStack = (ModalViewController)ModalViewStack.Pop();
                    // If we closed modal view on top, not just trying to close active modal view below the top one
                    if (ModalViewStack.Any())
                    {
                        // The next modal is taken off before being shown again, because the
                        // ShowView(bool) override here pushes whatever it shows.
                        ModalViewStack.Pop().ShowView();
                    }
                    poppedFromStack.Hide();
                }
                if (ViewStack.Any())
                {
                    ViewStack.Peek().OnModalWindowClosed();
                }
            }
            // A modal that is not on top, or one closed forcibly, is only hidden and both stacks
            // are left as they are. A forced close also skips the OnModalWindowClosed notice.
            if (!wasOnTop || forcibly)
            {
                Hide();
            }
            if (!forcibly)
            {
                OnClosed();
            }
            else
            {
                OnForciblyClosed();
            }
        }
    }
}
