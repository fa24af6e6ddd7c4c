/*
 * Own-maps partial view. It exposes an owned-rooms list of IOwnMapsListItem, fills it from a view
 * model, and raises an event for the create button.
 */
using System;
using Planet.Model.View.OwnedRooms;
using Uniject;

namespace Planet.View.OwnedRooms
{
    public interface IOwnMapsPartialView : IView
    {
        event Action CreateButtonClicked;

        IOwnedRoomsItemsList<IOwnMapsListItem> List { get; }

        void SetContents(IOwnedRoomsItemsListViewModel model);
    }
}
