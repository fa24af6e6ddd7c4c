/*
 * Describes how a block's geometry goes into a mesh: Build writes it at a map position, and
 * BuildTool produces a mesh on its own.
 */
using Planet.Model.Map.Block;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
	public interface IBlockBuilder
	{
		Vector3[][] Vertices { get; }

		bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1);

		IMeshData BuildTool(Block block, byte metaData = 0);
	}
}
