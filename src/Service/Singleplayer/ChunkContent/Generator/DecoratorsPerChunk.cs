/*
 * Pairs an IDecorator with an integer count, both fixed by the constructor and read-only
 * afterwards.
 */
namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class DecoratorsPerChunk {
        public DecoratorsPerChunk(int count, IDecorator decorator) {
            Count = count;
            Decorator = decorator;
        }

        public int Count { get; private set; }
        public IDecorator Decorator { get; private set; }
    }
}
