/*
 * Internal purchase dialog for quantitative store items, shown with an item and an amount. It
 * exposes MaxValue and a Closed that carries the button type and an int, hiding the inherited
 * Closed events.
 */
using System;
using Planet.Model.Store;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.Enums.View;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.View.Store.BuyStoreItemWindow.BuyQuantitativeStoreItemWindow {
    interface IBuyQuantitativeStoreItemWindowView : IBuyStoreItemWindowView, IDialogWindowView
    {
        event Action<WindowButtonType, int> Closed;

        int MaxValue { get; }

        void Show(IQuantitativeExchangeStoreItem exchangeStoreItem, int amount);
    }
}
