using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.View.OwnedRooms;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.OwnedRooms
{
    /// <summary>
    /// Row of an owned room: its name, players online and likes. Tapping the row joins the room;
    /// the edit and delete buttons show only on the player's own rooms. The value of the row is
    /// the model's Room.
    /// </summary>
    public class OwnedRoomsListItem : ListItem, IOwnedRoomsListItem
    {
        [Specify("OnlineLabel")]
        private UILabel _onlineLabel;

        [Specify("LikesLabel")]
        private UILabel _likesLabel;

        [Specify("EditButton")]
        private UIButtonAdv _editButton;

        [Specify("DeleteButton")]
        private UIButtonAdv _deleteButton;

        public OwnedRoomsListItem([Resource("Prefabs/View/OwnedRooms/OwnedRoomsListItem")] TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")] Font unityFont,
            [Resource("Fonts/MolotFont")] UIFont nguiFont)
            : base(obj, unityFont, nguiFont)
        {
            _editButton.Clicked += EditButtonOnClicked;
            _deleteButton.Clicked += DeleteButtonOnClicked;
        }

        public new event Action<IOwnedRoomsListItem, OwnedRoomsAction> Clicked;

        public override void Initialize(ITransform parent, string name, string text, object value, FontType fontType,
            UIScrollView uiScrollView, int itemsWidth = int.MinValue)
        {
            base.Initialize(parent, name, text, value, fontType, uiScrollView, itemsWidth);
            var room = value as Room;
            if (room == null)
            {
                return;
            }
            _onlineLabel.text = room.Online.ToString();
            _likesLabel.text = room.Likes.ToString();
            _editButton.Enabled = room.EditAccess;
            _deleteButton.Enabled = room.EditAccess;
        }

        /// <summary>
        /// A pooled row forgets its subscribers, so the next list that takes it starts clean.
        /// </summary>
        public override void OnPutToPool()
        {
            Clicked = null;
            base.OnPutToPool();
        }

        protected override void ButtonOnClicked()
        {
            base.ButtonOnClicked();
            OnClicked(OwnedRoomsAction.Join);
        }

        protected void OnClicked(OwnedRoomsAction action)
        {
            var handler = Clicked;
            if (handler != null) handler(this, action);
        }

        private void EditButtonOnClicked()
        {
            OnClicked(OwnedRoomsAction.Edit);
        }

        private void DeleteButtonOnClicked()
        {
            OnClicked(OwnedRoomsAction.Delete);
        }
    }
}
