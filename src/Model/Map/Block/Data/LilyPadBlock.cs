/*
 * Thin water-surface block whose flat footprint faces one of four directions derived from a hash
 * of its world position, so a pad at a given cell always looks the same. It can only be placed
 * above a block with id 8 or 9 and metadata 0, and it breaks when the block under it stops being
 * water.
 */
using Planet.Enums;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LilyPadBlock : AsymmetricBlock
	{
		/// <summary>
		/// Full cell width and depth with a very small height; the height also sets the icon's
		/// vertical scale.
		/// </summary>
		private readonly Vector3 _size = new Vector3(1f, 0.016f, 1f);

		public LilyPadBlock(byte id, Material.BlockMaterial material)
			: base(id, material)
		{
			IconLocalYScale = _size.y;
			IsCube = false;
		}

		public override void InitBuilder(Builder.IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateAsymmetricBuilder();
			Vertices = Builder.BlockBuilder.Bounds2Vertices(_size);
		}

		#region calculations null method

		public override Vector3 GetSize(byte metaData)
		{
			return _size;
		}

		/// <summary>
		/// Each direction moves the footprint origin to another corner of the cell: North (0,0,0),
		/// South (1,0,1), East (0,0,1), West (1,0,0).
		/// </summary>
		public override Vector3 GetOffset(byte metaData, Vector3i position)
		{
			switch (GetDirection(metaData, position))
			{
				case CardinalDirections.North:
					return Vector3.zero;
				case CardinalDirections.South:
					return Vector3.forward + Vector3.right;
				case CardinalDirections.East:
					return Vector3.forward;
				case CardinalDirections.West:
					return Vector3.right;
				default:
					return Vector3.zero;
			}
		}

		/// <summary>
		/// The direction argument is ignored and only the position feeds the hash, with int
		/// overflow wrapping, so the result depends on position alone; bits 16 and 17 of the mixed
		/// hash give a value from 0 to 3.
		/// </summary>
		public override CardinalDirections GetDirection(int direction, Vector3i position)
		{
			var hash = position.X * 3129871 ^ position.Z * 116129781 ^ position.Y;
			hash = hash * hash * 42317861 + hash * 11;
			return (CardinalDirections)((hash >> 16) & 3);
		}

		#endregion

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// The pad goes one cell above the clicked neighbour, and that is where the Air and
			// base checks are made.
			var onPosition = hitPosition + (Vector3i) side + Vector3i.Up;
			var blockData = map.GetBlockData(hitPosition + (Vector3i) side);

			return (blockData.Id == 8 || blockData.Id == 9) && blockData.Metadata == 0 &&
			       map.GetBlockMaterial(onPosition.X, onPosition.Y, onPosition.Z) == Model.Map.Block.Material.BlockMaterial.Air && base.CanBePlaced(map, side, onPosition);
		}

		public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
			byte initResult = 0)
		{
			// Fixed mask and vertex count, whatever the neighbours are.
			vertexCount = 24;
			return 16;
		}

		public override void OnNeighborBlockChange(Service.Map.IBlocksProcessService blockProcessService, IMap map,
			Vector3i position, Vector3i direction)
		{
			// Only notifications about the cell above are handled: position is treated as the
			// support, and the pad at position+Up breaks when the support is empty or not water.
			if (direction != Vector3i.Up)
			{
				return;
			}

			var block = map.GetBlock(position.X, position.Y, position.Z);

			if (block == null || !block.IsWater)
			{
				BreakBlock(map, blockProcessService, position + Vector3i.Up);
			}
		}
	}
}
