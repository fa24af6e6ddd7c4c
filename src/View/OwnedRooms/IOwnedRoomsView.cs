/*
 * Owned-rooms window. It exposes the create-room and own-maps partial views as properties, takes
 * list contents together with an OwnedRoomsFilter, and switches between OwnedRoomWindowState
 * values. Item clicks arrive as a pRoom plus an OwnedRoomsAction, and StateSet passes the state
 * that was set.
 */
using System;
using Planet.Enums;
using Planet.Model.View.OwnedRooms;
using protocol;
using Uniject;

namespace Planet.View.OwnedRooms
{
    public interface IOwnedRoomsView : IOffsettableView, IInteractableView
    {
        event Action<pRoom, OwnedRoomsAction> ItemClicked;
        event Action<OwnedRoomWindowState> StateSet;

        ICreateOwnedRoomPartialView CreateOwnedRoomPartialView { get; }
        IOwnMapsPartialView OwnMapsPartialView { get; }

        void SetListsContent(IOwnedRoomsItemsListViewModel roomItemsModel, OwnedRoomsFilter filter);
        void SetListsState(bool friendsListEnabled);
        void SetState(OwnedRoomWindowState state);
        void ShowCreateRoomWindow(pRoom room, bool edit);
        void ShowOwnMapsPartial();
    }
}
