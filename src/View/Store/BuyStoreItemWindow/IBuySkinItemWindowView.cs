/*
 * Purchase dialog for a skin, shown with its exchange store item and the skin Texture.
 */
using Planet.Model.Store;
using Planet.View.Shared.Windows;
using Planet.View.Shared.Windows.DialogWindow;
using Uniject;
using UnityEngine;

namespace Planet.View.Store.BuyStoreItemWindow
{
    public interface IBuySkinItemWindowView : IDialogWindowView
    {
        void Show(IExchangeStoreItem purchaseStoreItem, Texture skinTexture);
    }
}
