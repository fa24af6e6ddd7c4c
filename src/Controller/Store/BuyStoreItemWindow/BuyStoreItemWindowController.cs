/*
 * Shows a purchase dialog for a store item with ads off: the item is handed to the view, then the
 * window is shown. Closing is left to the inherited dialog controller.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Store.BuyStoreItemWindow;
using Planet.Model.Store;
using Planet.View;
using Planet.View.Store.BuyStoreItemWindow;

namespace Planet.Controller.Store.BuyStoreItemWindow
{
    internal class BuyStoreItemWindowController : DialogWindowController, IBuyStoreItemWindowController
    {
        private readonly IBuyStoreItemWindowView _view;

        public BuyStoreItemWindowController(IViewStack viewStack, IBuyStoreItemWindowView view, IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        /// <summary>
        /// Virtual so a subclass can check or narrow the item type before showing.
        /// </summary>
        public virtual void Show(IExchangeStoreItem exchangeStoreItem)
        {
            _view.Show(exchangeStoreItem);
            ShowView();
        }

        protected override bool ShowAds
        {
            get
            {
                return false;
            }
        }
    }
}
