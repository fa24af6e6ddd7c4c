/*
 * Shows owned rooms and closes with a protocol room; it extends no other interface.
 */
using System;
using protocol;

namespace Planet.Controller.OwnedRooms
{
    public interface IOwnedRoomsController
    {
        void Show();

        event Action<pRoom> Closed;
    }
}
