/*
 * Buy dialog for a skin. Show takes the exchange store item and a Texture, and Model exposes the
 * item.
 */
using Planet.Model.Store;
using Planet.Controller.Shared.Windows.DialogWindow;
using UnityEngine;

namespace Planet.Controller.Store.BuyStoreItemWindow {
    public interface IBuySkinItemWindowController : IDialogWindowController {
        IExchangeStoreItem Model { get; }
        void Show(IExchangeStoreItem purchaseStoreItem, Texture skinTexture);
    }
}
