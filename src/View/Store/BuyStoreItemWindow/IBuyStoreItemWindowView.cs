/*
 * Purchase dialog shown for a single IExchangeStoreItem.
 */
using Planet.Model.Store;
using Planet.View.Shared.Windows;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.View.Store.BuyStoreItemWindow
{
    public interface IBuyStoreItemWindowView : IDialogWindowView
    {
        void Show(IExchangeStoreItem exchangeStoreItem);
    }
}
