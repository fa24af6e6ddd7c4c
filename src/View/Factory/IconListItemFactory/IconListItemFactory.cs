/*
 * Takes icon list items from the base pool. When the value is an EnemyInfo, it sets the item's
 * icon to the skin-pack sprite for that enemy's skin id.
 */
namespace Planet.View.Factory.IconListItemFactory
{
    using Ninject;

    using Planet.Enums.View;
    using Planet.Model.Network.Multiplayer;
    using Planet.Service.Skin;
    using Planet.View.Game.Shared.ListItem.IconListItem;

    using Uniject;

    internal class IconListItemFactory: ListItemFactory<IIconListItem>, IIconListItemFactory
    {
        private readonly ISkinService _skinService;

        public IconListItemFactory(IKernel kernel, ISkinService skinService) : base(kernel)
        {
            _skinService = skinService;
        }

        public override IIconListItem CreateListItem(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView, int itemsWidth, bool putToTop = false)
        {
            var item = base.CreateListItem(parent, name, text, value, fontType, uiScrollView, itemsWidth, putToTop);
            // Any other value, including null, is accepted without logging, and the item's icon is
            // left unchanged.
            var enemyInfo = value as EnemyInfo;
            if(enemyInfo != null)
            {
                item.SetIconSpriteName(_skinService.GetSkinPackSpriteNameBySkinId(enemyInfo.SkinId));
            }
            return item;
        }
    }
}
