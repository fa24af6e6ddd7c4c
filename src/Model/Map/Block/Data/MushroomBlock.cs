/*
 * Small plant whose size depends on its block id and which survives only on a solid block, under
 * low light or on certain ground. CanBlockStay is shared by placement and neighbour updates, so
 * changing its rules changes both.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MushroomBlock : PlantBlock
	{
		private static readonly Vector3 RedMushroomSize = new Vector3(0.4f, 0.45f, 0.4f);
		private static readonly Vector3 RedMushroomHalfSize = RedMushroomSize / 2f;
		private static readonly Vector3 BrownMushroomSize = new Vector3(0.6f, 0.6f, 0.6f);
		private static readonly Vector3 BrownMushroomHalfSize = BrownMushroomSize / 2f;

		public MushroomBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Plants)
		{
		}

		public override Vector3 GetSize(byte metaData)
		{
			// Id 40 uses the red mushroom box; every other id uses the brown one.
			return Id == 40 ? RedMushroomSize : BrownMushroomSize;
		}

		/// <summary>
		/// Centers the footprint in the cell; for red, 0.5 − 0.2 = 0.3 on x and z.
		/// </summary>
		public override Vector3 GetOffset(byte metaData)
		{
			return Id == 40
				? new Vector3(0.5f - RedMushroomHalfSize.x, 0f, 0.5f - RedMushroomHalfSize.z)
				: new Vector3(0.5f - BrownMushroomHalfSize.x, 0f, 0.5f - BrownMushroomHalfSize.z);
		}

		/// <summary>
		/// Light is read at the mushroom's own cell, not below it. Example: light 14 on stone
		/// fails, but light 14 on id 110, or on id 3 with metadata 2, passes; a missing or
		/// non-solid block below always fails.
		/// </summary>
		public bool CanBlockStay(IMap map, Vector3i position)
		{
			var worldPosOnBelowBlock = position + Vector3i.Down;
			var mushroomBlockData = map.GetBlockData(position);
			var belowBlockData = map.GetBlockData(worldPosOnBelowBlock);
			var belowBlock = map.GetBlock((int) belowBlockData.Id);

			const int allowOnBlockId = 110; // myceliums;
			const byte allowOnMetadataPodzol = 2; // podzol
			const int allowOnBlockIdPodzol = 3;
			const int lightMax = 12;

			var lightValue = MathU.Max(mushroomBlockData.SkyLight, mushroomBlockData.BlockLight);

			return belowBlock != null && belowBlock.IsSolid && (lightValue <= lightMax || belowBlockData.Id == allowOnBlockId ||
			                                                    belowBlockData.Id == allowOnBlockIdPodzol && belowBlockData.Metadata == allowOnMetadataPodzol);
		}

		/// <summary>
		/// Besides the stay rule, the target cell must be empty or replaceable and outside a spawn
		/// chunk, and the clicked block must not be a cross block.
		/// </summary>
		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			var worldPos = hitPosition + (Vector3i) side;

			if (!CanBlockStay(map, worldPos))
			{
				return false;
			}

			var block = map.GetBlock(worldPos.X, worldPos.Y, worldPos.Z);
			var blockData = map.GetBlockData(hitPosition.X, hitPosition.Y, hitPosition.Z);
			var isSpawnChunk = map.GetChunk(Chunk.ToChunkPosition(worldPos)).IsSpawnChunk;
			return (block == null || block.Material.Replaceable) && !isSpawnChunk && !blockData.IsCrossBlock;
		}

		public override void OnNeighborBlockChange(Service.Map.IBlocksProcessService blockProcessService, IMap map,
			Vector3i position, Vector3i direction)
		{
			// The cell checked and broken is position plus direction.
			var worldPos = position + direction;
			if (!CanBlockStay(map, worldPos))
			{
				BreakBlock(map, blockProcessService, worldPos, null, true);
			}
		}
	}
}
