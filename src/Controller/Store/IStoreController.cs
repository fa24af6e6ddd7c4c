/*
 * Store controller contract with four ways to open the store: by store type, by a single exchange
 * item, by a cost, or by exchange type. Closed reports how the store was left as a
 * StoreControllerActionType.
 */
using System;
using Planet.Model.Store;
using Planet.Enums.View;
using Planet.Enums.Store;
using Planet.Enums.View.Store;


namespace Planet.Controller.Store {
    /// <summary>
    /// Контроллер магазина коинов и предметов.
    /// </summary>
    public interface IStoreController : IInteractableViewController {
        event Action<StoreControllerActionType> Closed;
        void Show(StoreType storeType = StoreType.Exchange, Func<short, short, bool, int> getItemCountFunc = null, bool quitFromStore = false);
        void Show(IExchangeStoreItem exchange, Func<short, short, bool, int> getItemCountFunc = null); //Функция возвращает количество предмета в инвентаре, getItem(BlockId, ItemPower, ToolType)
        /// <summary>
        /// Takes only a cost, with no item-count callback, unlike the other three overloads.
        /// </summary>
        void Show(long cost);
        void Show(ClientExchangeType exchangeType, Func<short, short, bool, int> getItemCountFunc = null, bool quitFromStore = false);
        void Update();
    }
}
