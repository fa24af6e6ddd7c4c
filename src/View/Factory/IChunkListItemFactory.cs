using Planet.View.Game.Windows.ListWindows.RentedChunksListWindow.ChunkListItem;

namespace Planet.View.Factory
{
    /// <summary>
    /// List items of the rented chunks window.
    /// </summary>
    public interface IChunkListItemFactory : IListItemFactory<IChunkListItem>
    {
    }
}
