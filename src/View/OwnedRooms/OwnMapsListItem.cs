using System;
using Planet.Enums.View;
using Planet.Model.View.OwnedRooms;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.OwnedRooms
{
    /// <summary>
    /// Row of one of the player's own maps; besides the room row it shows the days left before the
    /// map expires.
    /// </summary>
    public class OwnMapsListItem : OwnedRoomsListItem, IOwnMapsListItem
    {
        [Specify("ExpirationLabel")]
        private UILabel _expirationLabel;

        public OwnMapsListItem([Resource("Prefabs/View/OwnedRooms/OwnMapsListItem")] TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")] Font unityFont,
            [Resource("Fonts/MolotFont")] UIFont nguiFont)
            : base(obj, unityFont, nguiFont)
        {
        }

        public override void Initialize(ITransform parent, string name, string text, object value, FontType fontType,
            UIScrollView uiScrollView, int itemsWidth = int.MinValue)
        {
            base.Initialize(parent, name, text, value, fontType, uiScrollView, itemsWidth);
            var room = value as Room;
            if (room != null)
            {
                _expirationLabel.text = room.DaysTillExpiration.ToString();
            }
        }
    }
}
