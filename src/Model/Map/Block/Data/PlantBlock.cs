/*
 * Cross-shaped plant base that can only be placed above a dirt or grass block and breaks when its
 * support disappears.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
	public class PlantBlock : CrossBlock
	{
		public PlantBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// The support is the cell one below the target cell hitPosition + side; an empty
			// support also fails.
			var onPosition = hitPosition + (Vector3i) side + Vector3i.Down;
			var block = map.GetBlock(onPosition.X, onPosition.Y, onPosition.Z);

			if (block == null || block.Material != BlockMaterial.Dirt && block.Material != BlockMaterial.Grass)
			{
				return false;
			}

			return base.CanBePlaced(map, side, hitPosition);
		}

		public override void OnNeighborBlockChange(Service.Map.IBlocksProcessService blockProcessService, IMap map,
			Vector3i position, Vector3i direction)
		{
			// Only updates from above are handled: position is the support cell, and the plant at
			// position+Up breaks when position holds no block.
			if (direction != Vector3i.Up)
			{
				return;
			}

			var block = map.GetBlock(position.X, position.Y, position.Z);

			if (block == null)
			{
				BreakBlock(map, blockProcessService, position + Vector3i.Up);
			}
		}
	}
}
