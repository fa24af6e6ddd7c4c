/*
 * Takes friend list items from the base pool and sets each item's icon to the skin-pack sprite of
 * the user's skin, which it looks up through the skin service.
 */
namespace Planet.View.Factory.FriendshipListItemFactory
{
    using Ninject;

    using Planet.Enums.View;
    using Planet.Model.View.Friendship;
    using Planet.Service.Skin;
    using Planet.Tools;
    using Planet.View.FriendshipListItem.Friendship;
    using Planet.View.Game.Shared.ListItem.IconListItem;

    using Uniject;

    internal class FriendshipListItemFactory: ListItemFactory<IFriendshipListItem>, IFriendshipListItemFactory
    {
        private readonly ISkinService _skinService;

        public FriendshipListItemFactory(IKernel kernel, ISkinService skinService) : base(kernel)
        {
            _skinService = skinService;
        }

        public override IFriendshipListItem CreateListItem(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView, int itemsWidth, bool putToTop = false)
        {
            var item = base.CreateListItem(parent, name, text, value, fontType, uiScrollView, itemsWidth, putToTop);
            // If the value is not a UserInfo, including null, an error is logged. The item is
            // still returned, with whatever icon it already had.
            var userInfo = value as UserInfo;
            if(userInfo == null)
            {
                SLogger.LogError(SLogger.LogComponents.Friendship, "value as FriendInfo == null");
            }
            else
            {
                item.SetIconSpriteName(_skinService.GetSkinPackSpriteNameBySkinId(userInfo.Skin));
            }
            return item;
        }
    }
}
