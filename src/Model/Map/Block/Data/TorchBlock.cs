/*
 * Models a small torch whose metadata byte selects one of five mountings: 5 stands it on the block
 * below, and 1 to 4 attach it to a side. GetMetadata sets that byte from the clicked face. Size,
 * offsets, flame particle position and the support check in OnNeighborBlockChange all switch on
 * the same value, so the five cases must stay in step across the methods.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools.Map;
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class TorchBlock : CrossBlock
	{
		/// <summary>
		/// The box is 0.35 × 0.7 × 0.35 for every metadata; HalfSize (0.175, 0.35, 0.175) is used
		/// to centre the cursor box in a cell.
		/// </summary>
		private static readonly Vector3 Size = new Vector3(0.35f, 0.7f, 0.35f);
		private static readonly Vector3 HalfSize = Size / 2f;

		public TorchBlock(byte id)
			: base (id, BlockMaterial.Circuits)
		{
		}

		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateTorchBuilder();
		}

		public override Vector3 GetSize(byte metaData)
		{
			return Size;
		}

		/// <summary>
		/// Metadata values outside 1 to 5 fall back to the standing mounting's zero offset.
		/// </summary>
		public override Vector3 GetOffset(byte metaData)
		{
			switch (metaData)
			{
				case 0x05:
                    return Vector3.zero;
				case 0x03:
					return new Vector3(0f, 0.4f, -0.45f);
                case 0x04:
					return new Vector3(0f, -0.1f, 0.6f);
                case 0x02:
					return new Vector3(0.6f, -0.1f, 0f);
                case 0x01:
					return new Vector3(-0.45f, 0.4f, 0f);
				default:
					return Vector3.zero;
			}
		}

        /// <summary>
        /// The collision box is put exactly where the cursor box is.
        /// </summary>
        public override Vector3 GetCollisionOffset(byte metaData)
        {
            return this.GetCursorOffset(metaData);
        }
        /// <summary>
        /// For the standing torch (5), x and z are 0.5 − 0.175 = 0.325, which centres the 0.35-wide
        /// box in the cell; side mountings move it toward a cell edge and lift y by 0.1.
        /// </summary>
        public override Vector3 GetCursorOffset(byte metaData)
        {
            switch (metaData)
            {
                case 0x05:
					return new Vector3(0.5f - HalfSize.x, 0f, 0.5f - HalfSize.z);
				case 0x03:
					return new Vector3(0.5f - HalfSize.x, 0.1f, 0f);
                case 0x04:
					return new Vector3(0.5f - HalfSize.x, 0.1f, 0.6f);
                case 0x02:
					return new Vector3(0.6f, 0.1f, 0.5f - HalfSize.z);
                case 0x01:
					return new Vector3(0f, 0.1f, 0.5f - HalfSize.z);
				default:
					return Vector3.zero;
			}
		}

		/// <summary>
		/// Refused when the hit block is missing, or is transparent, leaves, plants, Id 44 or Id
		/// 60. Ids 43 and 125 are exempt from that rule, as are a fence or fence gate hit on its
		/// top and Id 139 hit on its top. A bottom face is always refused before the base check
		/// runs.
		/// </summary>
		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			var block = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
			var result = block != null &&
						 !((block.IsTransparent || block.Material == BlockMaterial.Leaves || block.Material == BlockMaterial.Plants || block.Id == 44
                         || block.Id == 60) &&
						 block.Id != 43 &&
						 block.Id != 125 &&
						 (!(block is FenceBlock || block is FenceGateBlock) || side != CardinalDirections.Top) && !(block.Id == 139 && side == CardinalDirections.Top));
			return result && side != CardinalDirections.Bottom && base.CanBePlaced(map, side, hitPosition);
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		/// <summary>
		/// Clicked East gives 1, West 2, North 3, South 4 and Top 5; any other direction leaves
		/// DataLo as the new BlockMetadata holds it.
		/// </summary>
		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			var metadata = new BlockMetadata();
			switch (direction)
			{
				case CardinalDirections.East:
					metadata.DataLo = 0x01;
					break;
				case CardinalDirections.West:
					metadata.DataLo = 0x02;
					break;
				case CardinalDirections.South:
					metadata.DataLo = 0x04;
					break;
				case CardinalDirections.North:
					metadata.DataLo = 0x03;
					break;
				case CardinalDirections.Top:
					metadata.DataLo = 0x05;
					break;
			}
			return metadata;
		}

		/// <summary>
		/// The flame sits 0.38 above the integer y. Mountings 1 and 2 shift it 0.19 along x, and 3
		/// and 4 shift it 0.19 along z; 5 and unknown values keep x and z as given.
		/// </summary>
		public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
		{
			var particlePos = new Vector3();
			var metadata = map.GetBlockData(pos.X, pos.Y, pos.Z).Metadata;
			var x = pos.X;
			var y = pos.Y;
			var z = pos.Z;
			switch (metadata)
			{
				case 0x01:
					particlePos.Set(x - 0.19f, y + 0.38f, z);
					break;
				case 0x02:
					particlePos.Set(x + 0.19f, y + 0.38f, z);
					break;
				case 0x03:
					particlePos.Set(x, y + 0.38f, z - 0.19f);
					break;
				case 0x04:
					particlePos.Set(x, y + 0.38f, z + 0.19f);
					break;
				default:
					particlePos.Set(pos.X, y + 0.38f, pos.Z);
					break;
			}
            return new ParticleProperty(particlePos, 0, ParticleType.Torch);
		}

		/// <summary>
		/// position is the block that changed, so the torch itself is read at position + direction;
		/// a change reported as Down is ignored.
		/// </summary>
		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			if (direction == Vector3i.Down)
				return;
			position += direction;
			var metaData = map.GetBlockData(position).Metadata;
			var needBreak = false;
			// Each mounting checks only the block it rests on, the one opposite the clicked face:
			// for example, clicked East gives 1, which needs a block to the West. Unknown metadata
			// never breaks.
			switch (metaData)
			{
				case 0x01:
					var sidePos = position + CardinalDirections.West;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x02:
					sidePos = position + CardinalDirections.East;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x04:
					sidePos = position + CardinalDirections.North;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x03:
					sidePos = position + CardinalDirections.South;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x05:
					sidePos = position + Vector3i.Down;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
			}
			if (needBreak)
			{
				// The torch is removed with sendEvent false.
				BreakBlock(map, blockProcessService, position, sendEvent: false);
			}
		}

	}
}
