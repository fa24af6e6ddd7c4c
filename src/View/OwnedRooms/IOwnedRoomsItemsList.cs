/*
 * Generic owned-rooms list whose elements must be IOwnedRoomsListItem and whose model is
 * IOwnedRoomsItemsListViewModel. Clicks carry a pRoom paired with an OwnedRoomsAction.
 */
using System;
using Planet.Enums;
using Planet.Model.View.OwnedRooms;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using protocol;

namespace Planet.View.OwnedRooms
{
    public interface IOwnedRoomsItemsList<T> : IItemsList<T, IOwnedRoomsItemsListViewModel> where T : IOwnedRoomsListItem
    {
        event Action<pRoom, OwnedRoomsAction> Clicked;

        UILabel Label { get; }
    }
}
