/*
 * Buy window for quantitative items, internal because it has no access modifier. Show takes the
 * item and optionally an amount, and Closed returns the button with an int.
 */
using Planet.Model.Store;
using System;
using Planet.Enums.View;

namespace Planet.Controller.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow {
    interface IBuyQuantitativeStoreItemWindowController : IBuyStoreItemWindowController {
        event Action<WindowButtonType, int> Closed;
        void Show(IQuantitativeExchangeStoreItem exchangeStoreItem, int amount);
        void Show(IQuantitativeExchangeStoreItem exchangeStoreItem);
    }
}
