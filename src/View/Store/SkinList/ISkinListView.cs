/*
 * Skin list screen. Update supplies coins, the skin pack, prepared ISkinListItem views and the
 * current skin id, with an optional reset, while drop-down entries of IExchangeStoreItem arrive
 * through SetDropDownListItems. It raises events for buying the skin pack, for more coins and for
 * drop-down picks.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Store;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.Store.SkinList.SkinListItem;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Store.SkinList
{
    public interface ISkinListView : IInteractableView
    {
		event Action BuySkinPackButtonClicked;

		ITransform DropDownTransform { get; }
        ITransform ItemsTransform { get; }

        void DisableMoreCoinsButton();
       
        /// <summary>
        /// Registration mode defaults to on when called with no argument, and the back button text
        /// comes with a flag for showing the label.
        /// </summary>
        void EnableRegistrationMode(bool state = true);
        event Action MoreCoinsButtonClicked;
        event Action<IExchangeStoreItem> DropDownItemClicked;

        void SetBackButtonLabelText(string text, bool showLabel);
        void SetDropDownListItems(List<IDropDownItem<IExchangeStoreItem>> list);
        void SetSelectedItem(ISkinListItem exchangeStoreItem);
        void Update(long coins, IExchangeStoreItem skinPack, List<ISkinListItem> skinListItems, long currentSkinId, bool reset = false);
    }
}
