/*
 * Internal, pooled icon list item for a friend that carries online state, a flag for a performed
 * action, selection, a notification and disabling of its buttons.
 */
using System;
using Planet.Enums;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Planet.View.Game.Shared.ListItem.IconListItem;

namespace Planet.View.FriendshipListItem.Friendship
{
    interface IFriendshipListItem : IIconListItem, IPoolable, IRuntimeInstantiatedItem
    {
        /// <summary>
        /// The event passes the item itself, unlike the list's Clicked, which passes a UserInfo.
        /// </summary>
        event Action<IFriendshipListItem, FriendshipAction> Clicked;

        bool ActionPerformed { get; }

        bool IsOnline { get; set; }
        
        void DisableActionButtons();

        void Select(bool state);

        void ShowNotification();
    }
}
