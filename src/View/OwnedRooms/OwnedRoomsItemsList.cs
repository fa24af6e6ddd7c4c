using System;
using Planet.Enums;
using Planet.Model.View.OwnedRooms;
using Planet.View.Factory;
using Planet.View.Game.Windows.ListWindows.ItemsList;
using protocol;
using Uniject;
using Uniject.Impl;

namespace Planet.View.OwnedRooms
{
    /// <summary>
    /// List of owned rooms. A row's join, edit or delete comes up as one Clicked carrying the
    /// row's room, so callers need not subscribe to each row.
    /// </summary>
    internal class OwnedRoomsItemsList<T> : ItemsList<T, IOwnedRoomsItemsListViewModel>, IOwnedRoomsItemsList<T>
        where T : IOwnedRoomsListItem
    {
        [Specify("Label")]
        private UILabel _label;

        public OwnedRoomsItemsList(TestableGameObject obj, IListItemFactory<T> listItemFactory)
            : base(obj, listItemFactory)
        {
        }

        public new event Action<pRoom, OwnedRoomsAction> Clicked;

        public UILabel Label
        {
            get { return _label; }
        }

        protected override void SubscribeListItem(T listItem)
        {
            listItem.Clicked -= ListItemOnClicked;
            listItem.Clicked += ListItemOnClicked;
        }

        private void ListItemOnClicked(IOwnedRoomsListItem listItem, OwnedRoomsAction action)
        {
            var room = listItem.GetValue<Room>();
            var handler = Clicked;
            if (room != null && handler != null) handler(room.PRoom, action);
        }
    }
}
