/*
 * Creates chunk content and can resize its capacity or recreate it.
 */
namespace Planet.Service.ChunkContent
{
    using Planet.Model.Map;

    public interface IChunkContentFactory
    {
        IChunkContent Create();

        void Resize(uint newCapacity);

        void Recreate();
    }
}
