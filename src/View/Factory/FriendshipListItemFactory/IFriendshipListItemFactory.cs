using Planet.View.FriendshipListItem.Friendship;

namespace Planet.View.Factory.FriendshipListItemFactory
{
    /// <summary>
    /// List items of the friends list, with the friend's skin icon.
    /// </summary>
    internal interface IFriendshipListItemFactory : IListItemFactory<IFriendshipListItem>
    {
    }
}
