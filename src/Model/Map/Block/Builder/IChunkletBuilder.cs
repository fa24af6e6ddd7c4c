/*
 * Builds a chunklet's mesh and hands the mesh and the chunklet to a callback instead of returning
 * them.
 */
using System;

namespace Planet.Model.Map.Block.Builder
{
	public interface IChunkletBuilder
	{
		void Build(IChunklet chunklet, Action<IMeshData, IChunklet, bool> callback, bool onlyLight = false, bool isPriority = false);
	}
}
