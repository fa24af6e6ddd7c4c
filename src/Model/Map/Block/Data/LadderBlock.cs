/*
 * Describes a thin ladder fixed to a wall face, with metadata 2 to 5 decoding to North, South,
 * East and West. The decoded direction sets the thin axis of its size, its mesh offset inside the
 * cell, and its cursor and collision offset. GetMetadata stores the opposite of the clicked
 * direction; for example, West becomes 4, which decodes to East. Placement needs a side hit on a
 * solid block, and OnNeighborBlockChange breaks the ladder once the block in its decoded direction
 * is gone.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LadderBlock : AsymmetricBlock
	{
		// The thin side of the ladder, its distance from the wall and its length along the wall.
		private const float TextureWidthBlock = 0.125f;
		private const float OffsetBlock = TextureWidthBlock + BuildOffset;
		private const float LengthBlock = 1f - BuildOffset;
		private Rect _sideTexture;

		public LadderBlock(byte id)
			: base(id, BlockMaterial.Circuits)
		{
			IsCube = false;
		}

		protected override Vector3 DefaultSize
		{
			get
			{
				return new Vector3(0.998f, 1f, 0.125f);
			}
		}

		public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
		{
			return base.GetPreviewFace(CubeFace.Front, metaData);
		}

		public override Vector3 GetSize(byte metaData)
		{
			// West and East make it thin along X, while North, South and the default make it thin
			// along Z.
			switch (GetDirection(metaData))
			{
				case CardinalDirections.West:
				case CardinalDirections.East:
					return new Vector3(0.125f, 1f, 1f);

				case CardinalDirections.North:
				case CardinalDirections.South:
					return new Vector3(1f, 1f, 0.125f);

				default:
					return new Vector3(1f, 1f, 0.125f);
			}
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			bool isSide = side != CardinalDirections.Bottom && side != CardinalDirections.Top;
			Block block = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
			// The clicked block must exist, be opaque, not be leaves, and not have Id 60 or 44.
			bool hasNeighbor = !(block == null || block.IsTransparent || block.Material == BlockMaterial.Leaves || block.Id == 60
					|| block.Id == 44);
			return isSide && hasNeighbor && base.CanBePlaced(map, side, hitPosition);
		}

		public override CardinalDirections GetDirection(int direction, Vector3i position)
		{
			// The position plays no part in the direction.
			return GetDirection(direction);
		}

		public override CardinalDirections GetDirection(int direction)
		{
			switch (direction)
			{
				case 0x2:
					return CardinalDirections.North;
				case 0x3:
					return CardinalDirections.South;
				case 0x4:
					return CardinalDirections.East;
				case 0x5:
					return CardinalDirections.West;
				default:
					return CardinalDirections.North;
			}
		}

		public override Vector3 GetCollisionOffset(byte metaData)
		{
			return GetCursorOffset(metaData);
		}

		/// <summary>
		/// East puts the cursor box at x = 0.875 and North puts it at z = 0.875, while West and
		/// South leave it at the cell origin.
		/// </summary>
		public override Vector3 GetCursorOffset(byte metaData)
		{
			switch (GetDirection(metaData))
			{
				case CardinalDirections.East:
					return new Vector3(1 - TextureWidthBlock, 0f, 0f);

				case CardinalDirections.West:
					return new Vector3(0f, 0f, 0f);

				case CardinalDirections.South:
					return new Vector3(0f, 0f, 0f);

				case CardinalDirections.North:
					return new Vector3(0f, 0f, 1 - TextureWidthBlock);

				default:
					return base.GetCursorOffset(metaData);
			}
		}

		/// <summary>
		/// For example, East gives x = 1 - (0.125 + BuildOffset) and z = BuildOffset, which insets
		/// the mesh by the build margin.
		/// </summary>
		public override Vector3 GetOffset(byte metaData)
		{
			switch (GetDirection(metaData))
			{
				case CardinalDirections.East:
					return new Vector3(1 - OffsetBlock, 0f, 1 - LengthBlock);

				case CardinalDirections.West:
					return new Vector3(OffsetBlock, 0f, BuildOffset);


				case CardinalDirections.South:
					return new Vector3(1 - LengthBlock, 0f, OffsetBlock);

				case CardinalDirections.North:
					return new Vector3(BuildOffset, 0f, 1 - OffsetBlock);

				default:
					return base.GetOffset(metaData);
			}
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// Top and bottom get an empty rect, and the left and right edges get the slim side
			// texture.
			if (face == CubeFace.Top || face == CubeFace.Bottom)
			{
				return new Rect();
			}

			if (face == CubeFace.Left || face == CubeFace.Right)
			{
				return _sideTexture;
			}

			return base.GetFace(CubeFace.Front, dir, metaData);
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			base.RegisterTexture(atlasResources);
			// The side texture is the ladder texture narrowed to the 0.125 thickness.
			_sideTexture = atlasResources.GetBlockTextureRect(TextureName).Scale(TextureWidthBlock, 1f);
		}

		public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
			byte initResult = 0)
		{
			// Bits 0x33 are set before the base computes visibility, bits 0x30 are cleared from
			// its result, and 2 × 4 = 8 vertices are added to its count.
			byte result = (byte)(initResult | 0x33);
			result = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, result);
			result &= unchecked((byte)~0x30);
			vertexCount += 2 * 4;
			return result;
		}

		public override Vector3i GetAlphaCoords(CubeFace face)
		{
			return Vector3i.Zero;
		}

		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			var metadata = new BlockMetadata();
			switch (direction)
			{
				case CardinalDirections.West:
					metadata.DataLo = 4;
					break;
				case CardinalDirections.East:
					metadata.DataLo = 5;
					break;
				case CardinalDirections.North:
					metadata.DataLo = 3;
					break;
				case CardinalDirections.South:
					metadata.DataLo = 2;
					break;
			}

			return metadata;
		}

		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			// Changes above or below are ignored, so only horizontal neighbor changes are checked.
			if (direction == Vector3i.Up || direction == Vector3i.Down)
			{
				return;
			}

			// The ladder being checked sits at position plus direction. It breaks if the block one
			// step along its decoded direction is null; for example, metadata 2 looks one step
			// North.
			position += direction;
			byte meta = map.GetBlockData(position).Metadata;
			var neighbor = position + (Vector3i)GetDirection(meta);
			bool isBreak = map.GetBlock(neighbor.X, neighbor.Y, neighbor.Z) == null;

			if (isBreak)
			{
				BreakBlock(map, blockProcessService, position);
			}
		}
	}
}
