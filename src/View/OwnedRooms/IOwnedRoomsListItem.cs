/*
 * Pooled, releasable list entry. Its Clicked event passes the entry itself along with an
 * OwnedRoomsAction, so one handler can serve many entries.
 */
using System;
using Planet.Enums;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Planet.View.Game.Shared.ListItem;
using protocol;
using Uniject.Interface;

namespace Planet.View.OwnedRooms
{
    public interface IOwnedRoomsListItem : IListItem, IPoolable, IRuntimeInstantiatedItem, IReleasable
    {
        event Action<IOwnedRoomsListItem, OwnedRoomsAction> Clicked;
    }
}
