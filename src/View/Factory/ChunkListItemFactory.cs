/*
 * Builds rented-chunk list items through the pooled base factory, then copies the chunk's
 * remaining rent time and bonus flag onto each item.
 */
namespace Planet.View.Factory
{
    using Ninject;

    using Planet.Enums.View;
    using Planet.Model.RentChunk;
    using Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem;

    using Uniject;

    internal class ChunkListItemFactory: ListItemFactory<IChunkListItem>, IChunkListItemFactory
    {
        public ChunkListItemFactory(IKernel kernel) : base(kernel)
        {
        }

        public override IChunkListItem CreateListItem(ITransform parent, string name, string text, object value, FontType fontType, UIScrollView uiScrollView, int itemsWidth, bool putToTop = false)
        {
            IChunkListItem item = base.CreateListItem(parent, name, text, value, fontType, uiScrollView, itemsWidth, putToTop);
            // The value must be an IRentedChunk. Any other type throws InvalidCastException, after
            // the base call has already taken and initialized the item.
            IRentedChunk rentedChunk = (IRentedChunk)value;
            item.RentTimeLeft = rentedChunk.TimeLeft;
            item.IsBonusChunkListItem = rentedChunk.IsBonusChunk;
            return item;
        }
    }
}
