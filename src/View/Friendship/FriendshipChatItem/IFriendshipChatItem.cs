/*
 * Pooled, runtime-instantiated chat list item that also reports an integer Offset.
 */
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Planet.View.Game.Shared.ListItem;
using Uniject;

namespace Planet.View.Friendship.FriendshipChatItem
{
    public interface IFriendshipChatItem : IListItem, IPoolable, IRuntimeInstantiatedItem
    {
        int Offset { get; }
    }
}
