/*
 * Turns a map block into a standalone mesh for a falling entity. It breaks the block at the
 * entity's block position, then builds a mesh for the same block type and data and returns it.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Entity
{
	public class FallingBlockEntity : MapEntity, IFallingBlockEntity
	{
		private readonly IBlocksProcessService _blocksProcessService;
		private readonly IBlockBuilder _blockBuilder;

		public FallingBlockEntity(IMap map, IBlockBuilder blockBuilder, IBlocksProcessService blocksProcessService) : base(map)
		{
			_blocksProcessService = blocksProcessService;
			_blockBuilder = blockBuilder;
		}

		/// <summary>
		/// Returns null for an unknown block type before anything on the map is changed.
		/// </summary>
		public Mesh ReplaceBlockToEntity(MeshRenderer meshRenderer, int blockTdl)
		{
			var blockId = TDLBlockParser.ExtractType(blockTdl);
			var block = Map.GetBlock(blockId);
		    if (block == null)
		    {
                SLogger.LogError(SLogger.LogComponents.Blocks, "Block with id " + blockId + " not found!");
		        return null;
		    }

			block.BreakBlock(Map, _blocksProcessService, Position3I, null, false);
			var blockdata = TDLBlockParser.ExtractData(blockTdl);

			// FacesMask 63 has all six low bits set.
			var blockData = new BlockData(blockId, blockdata, 1, 1) {FacesMask = 63};
			IMeshData meshData = new MeshData();
			meshData.Initialize(24, 0);
			_blockBuilder.Build(Vector3i.Zero, Position3I, Map, meshData, false, blockData, block);
			var mesh = new Mesh();
			meshData.ToMesh(mesh, meshRenderer);
			return mesh;
		}
	}
}
