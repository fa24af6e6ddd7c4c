/*
 * Sugar cane drawn as a crossed block, with a collision box 0.05 smaller on each axis than the
 * base. CanBePlaced relies on CanBlockStay, which accepts either another cane below or grass, dirt
 * or sand with water beside it. OnNeighborBlockChange breaks a cane when the cells it checks
 * change.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class SugarCaneBlock : CrossBlock
	{
		private readonly Vector3 _offset = new Vector3(0.05f, 0.05f, 0.05f);

		public SugarCaneBlock(byte id) : base(id, BlockMaterial.Plants)
		{
		}

		public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
		{
			return base.GetCollisionSize(metaData, map, position) - _offset;
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// The new block goes in the cell next to the hit face. That cell must be empty or
			// replaceable and must not lie in the spawn chunk.
			var position = hitPosition + (Vector3i) side;
			var block = map.GetBlock(position.X, position.Y, position.Z);
			var chunk = map.GetChunk(Chunk.ToChunkPosition(position));
			return (block == null || block.Material.Replaceable) && chunk.IsSpawnChunk == false &&
			       CanBlockStay(map, position);
		}

		public bool CanBlockStay(IMap map, Vector3i hitPosition)
		{
			// From here on, hitPosition refers to the ground cell beneath the cane.
			hitPosition += Vector3i.Down;
			var blockData = map.GetBlockData(hitPosition);
			if (blockData.Id == Id)
			{
				return true;
			}
			else if (blockData.Id == BlockFactory.DirtWithGrassId || blockData.Id == BlockFactory.DirtId ||
			         blockData.Id == BlockFactory.SandId)
			{
				// Only the first Directions.Length - 2 entries are scanned around the ground
				// block, so the last two directions are never checked for water.
				for (int i = 0; i < Vector3i.Directions.Length - 2; i++)
				{
					var position = hitPosition + Vector3i.Directions[i];
					if (map.GetBlockMaterial(position.X, position.Y, position.Z) == BlockMaterial.Water)
					{
						return true;
					}
				}
			}
			return false;
		}

		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			// Changes reported from below are ignored.
			if (direction == Vector3i.Down)
			{
				return;
			}
			// Because && binds tighter than ||, the block at position + direction breaks in two
			// cases: direction is Up and that cell is empty, or direction is not Up and the cell's
			// material is not transparent.
			if (direction == Vector3i.Up && map.GetBlock(position.X, position.Y, position.Z) == null ||
			    direction != Vector3i.Up &&
			    !map.GetBlockMaterial(position.X, position.Y, position.Z).IsTransparent)
			{
				BreakBlock(map, blockProcessService, position + direction);
			}
		}
	}
}
