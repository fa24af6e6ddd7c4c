/*
 * List-window model for owned rooms. SetItems takes the rooms together with a filter, and because
 * the filter is read-only here, callers of this interface change it only through SetItems.
 */
namespace Planet.Model.View.OwnedRooms
{
    using System.Collections.Generic;
    using Planet.Enums;
    using Planet.Model.View.Game.Windows.ListWindows;

    public interface IOwnedRoomsItemsListViewModel : IListWindowViewModel
    {
        void SetItems(List<Room> items, OwnedRoomsFilter filter);

        OwnedRoomsFilter Filter { get; }
    }
}
