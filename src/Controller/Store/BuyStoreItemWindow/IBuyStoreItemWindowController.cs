/*
 * Base buy dialog whose single Show opens it for one exchange store item.
 */
using Planet.Model.Store;
using Planet.Controller.Shared.Windows.DialogWindow;

namespace Planet.Controller.Store.BuyStoreItemWindow {
    public interface IBuyStoreItemWindowController : IDialogWindowController {
        void Show(IExchangeStoreItem exchangeStoreItem);
    }
}
