/*
 * Internal list of friendship items keyed by user id: items can be looked up, selected, marked
 * with a notification or cleared, and clicks arrive as a UserInfo and FriendshipAction pair.
 */
using System;
using Planet.Enums;
using Planet.Model.View.Friendship;
using Planet.View.FriendshipListItem.Friendship;
using Planet.View.Game.Windows.ListWindows.ItemsList;

namespace Planet.View.Friendship.FriendshipItemsList
{
    interface IFriendshipItemsList : IItemsList<IFriendshipListItem, IFriendshipItemsListViewModel>
    {
        event Action<UserInfo, FriendshipAction> Clicked;

        IFriendshipListItem GetItemByUserId(long userId);

        void SelectUser(long userId);

        void ShowUserNotification(long userId);

        void Clear();
    }
}
