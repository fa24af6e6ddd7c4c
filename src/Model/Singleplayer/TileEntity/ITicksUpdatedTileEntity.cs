/*
 * Anything with a single parameterless Update call.
 */
namespace Planet.Model.Singleplayer.TileEntity
{
    public interface ITicksUpdatedTileEntity
    {
        void Update();
    }
}
