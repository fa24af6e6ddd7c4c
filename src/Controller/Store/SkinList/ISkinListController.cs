/*
 * Skin list controller. The Show overloads open the list for a pack or an item, and Closed reports
 * a bool with an exchange item.
 */
using System;
using Planet.Model.Store;

namespace Planet.Controller.Store.SkinList {
    public interface ISkinListController : IInteractableViewController {
        event Action<bool, IExchangeStoreItem> Closed;
        void Show(IExchangeStoreItem skinPack, bool showMoreCoinsButton);
        void Show(bool showMoreCoinsButton = true);
        void Show(IExchangeStoreItem exchangeStoreItem);
    }
}
