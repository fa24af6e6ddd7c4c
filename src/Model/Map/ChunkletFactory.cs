/*
 * Creates a plain Chunklet at the given chunklet position.
 */
using Planet.Tools.Map;

namespace Planet.Model.Map
{
	public class ChunkletFactory : IChunkletFactory
	{
		public IChunklet CreateChunklet(Vector3i chunkletPosition, IChunk chunk)
		{
			return new Chunklet(chunkletPosition);
		}
		
	}
}
