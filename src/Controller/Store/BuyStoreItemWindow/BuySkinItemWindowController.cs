/*
 * Shows a confirmation dialog for buying one skin. Show stores the item in Model, opens the dialog
 * through the base class, and then gives the item and its texture to the view.
 */
using Planet.Controller.Shared.AdsTools;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Model.Store;
using Planet.View;
using Planet.View.Store.BuyStoreItemWindow;
using UnityEngine;

namespace Planet.Controller.Store.BuyStoreItemWindow
{
    internal class BuySkinItemWindowController : DialogWindowController, IBuySkinItemWindowController
    {
        public IExchangeStoreItem Model { get; private set; }
        private readonly IBuySkinItemWindowView _view;
        

        public BuySkinItemWindowController(IViewStack viewStack,
                                            IBuySkinItemWindowView view,
                                            IModalViewStack modalViewStack, IAdsToolsController adsToolsController)
                                            : base(viewStack, view, modalViewStack, adsToolsController)
        {
            _view = view;
        }

        public void Show(IExchangeStoreItem purchaseStoreItem, Texture skinTexture)
        {
            // Model is set before anything is shown, so whoever handles the dialog's close can
            // read which item was confirmed. SkinListController reads it on a Positive answer.
            Model = purchaseStoreItem;
            ShowView();
            _view.Show(purchaseStoreItem, skinTexture);
        }

        protected override bool ShowAds { get { return false; } }
    }
}
