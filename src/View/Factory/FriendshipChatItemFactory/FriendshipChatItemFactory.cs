/*
 * Factory for friendship chat items that adds nothing to ListItemFactory; items are taken from its
 * pool and initialized there.
 */
namespace Planet.View.Factory.FriendshipChatItemFactory
{
    using Ninject;

    using Planet.Model.View.Friendship;
    using Planet.View.Friendship.FriendshipChatItem;
    using Planet.View.Game.Shared.ListItem.IconListItem;

    internal class FriendshipChatItemFactory: ListItemFactory<IFriendshipChatItem>, IFriendshipChatItemFactory
    {
        public FriendshipChatItemFactory(IKernel kernel) : base(kernel)
        {
        }
    }
}
