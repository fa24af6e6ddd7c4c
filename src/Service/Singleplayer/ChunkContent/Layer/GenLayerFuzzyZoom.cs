/*
 * Subclasses GenLayerZoom without adding or overriding any member.
 */
using Planet.Service.Singleplayer.ChunkContent.Layer;

namespace Planet.Service.Singleplayer.ChunkContent.Layer
{
	public class GenLayerFuzzyZoom : GenLayerZoom
	{
		public GenLayerFuzzyZoom(long seed, GenLayer parent) : base(seed, parent)
		{
		}
	}
}
