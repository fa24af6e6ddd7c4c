using Planet.Service.ChunkContent;

namespace Planet.Service.Singleplayer.ChunkContent
{
	/// <summary>
	/// The chunk content provider of a single-player game, fed by the world's own chunk provider.
	/// </summary>
	public interface ISingleplayerChunkContentProvider : IChunkContentProvider
	{
	}
}
