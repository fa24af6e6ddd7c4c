using Planet.View.Game.Shared.ListItem.IconListItem;

namespace Planet.View.Factory.IconListItemFactory
{
    /// <summary>
    /// List items with an icon, such as player lists.
    /// </summary>
    public interface IIconListItemFactory : IListItemFactory<IIconListItem>
    {
    }
}
