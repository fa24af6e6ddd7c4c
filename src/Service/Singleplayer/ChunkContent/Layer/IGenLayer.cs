/*
 * Declares one query that returns an int array for a rectangular area, given its origin, width and
 * height.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
    public interface IGenLayer
    {
        int[] GetInts(int areaX, int areaY, int areaWidth, int areaHeight);
    }
}
