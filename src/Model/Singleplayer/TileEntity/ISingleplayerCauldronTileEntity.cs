/*
 * Internal tile entity whose data and color can be changed, and whose color can be reset.
 */
namespace Planet.Model.Singleplayer.TileEntity
{
    internal interface ISingleplayerCauldronTileEntity : ISingleplayerTileEntity
    {
        void ChangeData(int metadata, int rgb);
        void ResetColor();
    }
}
