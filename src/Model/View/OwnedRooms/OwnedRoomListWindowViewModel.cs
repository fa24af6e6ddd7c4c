/*
 * Holds the rooms for an owned-rooms list window and exposes them as name/room pairs, together
 * with the filter they were loaded with.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.Tools;

namespace Planet.Model.View.OwnedRooms
{
    public class OwnedRoomListWindowViewModel : IOwnedRoomsItemsListViewModel
    {
        private List<Room> _rooms;

        public List<Couple<string, object>> Items
        {
            get
            {
                // A null list is replaced with an empty one, and every read builds a new pair
                // list.
                _rooms = _rooms ?? new List<Room>();
                return _rooms.Select(i => new Couple<string, object>(i.Name, i)).ToList();
            }
        }

        public OwnedRoomsFilter Filter { get; private set; }

        public bool IsValid(object value) => true;

        public void SetItems(List<Room> items, OwnedRoomsFilter filter)
        {
            Filter = filter;
            // A null items argument still updates Filter but keeps the previous rooms.
            if (items == null)
                return;
            _rooms = items;
        }

        public void Reset()
        {
        }
    }
}
