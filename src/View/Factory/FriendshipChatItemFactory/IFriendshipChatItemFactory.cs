using Planet.View.Friendship.FriendshipChatItem;

namespace Planet.View.Factory.FriendshipChatItemFactory
{
    /// <summary>
    /// List items of the friendship chat.
    /// </summary>
    public interface IFriendshipChatItemFactory : IListItemFactory<IFriendshipChatItem>
    {
    }
}
