/*
 * Models climbing vines whose metadata is a bit set: 1, 2, 4 and 8 each mark a side face the vine
 * covers, and 16 marks growth toward the block above. GetMetadata builds the bits from the clicked
 * side and the block above it. GetVisibleFaces turns each bit into one quad, and the size and
 * offset queries give a thin plate only when exactly one side bit is set. OnNeighborBlockChange
 * clears a bit when its support goes, and BreakBlock prunes the vine directly below; both remove a
 * vine once its metadata reaches 0.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class VinesBlock : Block
	{
		private Rect _texture;

		public VinesBlock(byte id)
			: base(id, BlockMaterial.Vines)
		{
			IsCube = false;
			IsSolid = false;
			IsTransparent = true;
		}

		/// <summary>
		/// A 1 × 1 × 0.0625 plate; its z value also serves as the thickness when the plate is
		/// turned East or West.
		/// </summary>
		protected override Vector3 DefaultSize
		{
			get
			{
				return new Vector3(1f, 1f, 0.0625f);
			}
		}

		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateVinesBuilder();
			Vertices = BlockBuilder.Vertices;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_texture = atlasResources.GetBlockTextureRect(TextureName);
		}

		/// <summary>
		/// The bottom face gets an empty rect, while GetPreviewFace returns the texture for every
		/// face.
		/// </summary>
		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return face == CubeFace.Bottom ? new Rect(0f, 0f, 0f, 0f) : _texture;
		}

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _texture;
        }

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		/// <summary>
		/// Bit 16 is cleared first; then only a single side bit gives a plate: 2 or 8 gives
		/// (0.0625, 1, 1), and 1 or 4 gives (1, 1, 0.0625). No bits, or several, give a full cube;
		/// for example 0x13 strips to 0x03 and returns Vector3.one.
		/// </summary>
		public override Vector3 GetSize(byte metaData)
		{
            var md = (metaData & 16) == 16 ? metaData ^ 16 : metaData;
			switch (md)
			{
				case 0x01:
				case 0x02:
				case 0x04:
				case 0x08:
					var dir = GetDirection(md);
					switch (dir)
					{
						case CardinalDirections.East:
						case CardinalDirections.West:
							return new Vector3(DefaultSize.z, 1f, 1f);
						default:
							return DefaultSize;
					}
			}
			return Vector3.one;
		}

		public override bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB, List<AABB> collisionList)
		{
			// No hitbox for vines
			return false;
		}

		/// <summary>
		/// Zero here matches AddCollisionBoxesToList, which adds no boxes and returns false.
		/// </summary>
		public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
		{
			return Vector3.zero;
		}

		public override Vector3 GetCollisionOffset(byte metaData)
		{
			return this.GetCursorOffset(metaData);
		}

		/// <summary>
		/// Uses the same bit stripping and single-bit rule as GetSize: East moves the box to x
		/// 0.9375, North to z 0.9375, South and West keep it at the origin, and several bits give
		/// zero.
		/// </summary>
		public override Vector3 GetCursorOffset(byte metaData)
		{
            var md = (metaData & 16) == 16 ? metaData ^ 16 : metaData;
            switch (md)
			{
				case 0x01:
				case 0x02:
				case 0x04:
				case 0x08:
					var dir = GetDirection(md);
					switch (dir)
					{
						case CardinalDirections.East:
							return new Vector3(1f - DefaultSize.z, 0f, 0f);
						case CardinalDirections.South:
						case CardinalDirections.West:
							return Vector3.zero;
						case CardinalDirections.North:
							return new Vector3(0f, 0f, 1f - DefaultSize.z);
						default:
							return base.GetCursorOffset(metaData);
					}
				default:
					return Vector3.zero;
			}
		}

		/// <summary>
		/// Render offsets differ from the cursor offsets: East (0.9375, 0, 1), West (0.0625, 0, 0),
		/// South (1, 0, 0.0625), North (0, 0, 0.9375); no bits or several bits give zero.
		/// </summary>
		public override Vector3 GetOffset(byte metaData)
		{
            var md = (metaData & 16) == 16 ? metaData ^ 16 : metaData;
            switch (md)
			{
				case 0x01:
				case 0x02:
				case 0x04:
				case 0x08:
					var dir = GetDirection(md);
					switch (dir)
					{
						case CardinalDirections.East:
							return new Vector3(1f - DefaultSize.z, 0f, 1f);
						case CardinalDirections.West:
							return new Vector3(DefaultSize.z, 0f, 0f);
						case CardinalDirections.South:
							return new Vector3(1f, 0f, DefaultSize.z);
						case CardinalDirections.North:
							return new Vector3(0f, 0f, 1f - DefaultSize.z);
						default:
							return base.GetOffset(metaData);
					}
				default:
					return Vector3.zero;
			}
		}

		/// <summary>
		/// Only exact single bits map: 4 South, 1 North, 2 West, 8 East; combined or other values
		/// fall back to North.
		/// </summary>
		public override CardinalDirections GetDirection(int direction)
		{
			switch (direction)
			{
				case 4:
					return CardinalDirections.South;
				case 1:
					return CardinalDirections.North;
				case 2:
					return CardinalDirections.West;
				case 8:
					return CardinalDirections.East;
				default:
					return CardinalDirections.North;
			}
		}

		/// <summary>
		/// Needs a side face of a non-null cube that is neither transparent nor Id 44, and
		/// base.CanBePlaced must agree.
		/// </summary>
		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			var side1 = side != CardinalDirections.Bottom && side != CardinalDirections.Top;
			var block = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
			var canPlace = block != null && block.IsCube && !(block.IsTransparent ||
															  block.Id == 44);
			return side1 && canPlace && base.CanBePlaced(map, side, hitPosition);
		}

		/// <summary>
		/// Metadata bits map to face bits 1→1, 2→8, 4→2, 8→4 and 16→16, with 4 vertices each.
		/// initResult bits are kept except 32, which is always cleared. Example: metadata 0x05
		/// gives 1 | 2 = 3 with 8 vertices.
		/// </summary>
		public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
		{
			byte metaData = blockData.Metadata;
			vertexCount = 0;
			if ((metaData & 1) == 1)
			{
				initResult |= 1;
				vertexCount += 4;
			}
			if ((metaData & 2) == 2)
			{
				initResult |= 8;
				vertexCount += 4;
			}
			if ((metaData & 4) == 4)
			{
				initResult |= 2;
				vertexCount += 4;
			}
			if ((metaData & 8) == 8)
			{
				initResult |= 4;
				vertexCount += 4;
			}
			if ((metaData & 16) == 16)
			{
				initResult |= 16;
				vertexCount += 4;
			}
			initResult &= 223; // 11011111
			return initResult;
		}

		public override Vector3i GetAlphaCoords(CubeFace face)
		{
			return Vector3i.Zero;
		}

		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			var metadata = new BlockMetadata();
			// upPos is one step from cursorPos along direction and then one up; a solid cube there
			// adds bit 16.
			var upPos = cursorPos + (Vector3i)direction + Vector3i.Up;
			var upBlock = map.GetBlock(upPos.X, upPos.Y, upPos.Z);
			if (upBlock != null && upBlock.IsCube && upBlock.IsSolid)
			{
				// Block above, grow upwards
				metadata.DataLo |= 1 << 4;
			}
            // Side bits: East 2, West 8, South 1, North 4; Top or Bottom adds no side bit.
            switch (direction)
            {
                case CardinalDirections.East:
                    metadata.DataLo |= 1 << 1;
                    break;
                case CardinalDirections.West:
                    metadata.DataLo |= 1 << 3;
                    break;
                case CardinalDirections.South:
                    metadata.DataLo |= 1 << 0;
                    break;
                case CardinalDirections.North:
                    metadata.DataLo |= 1 << 2;
                    break;
            }
            return metadata;
		}

		/// <summary>
		/// position is the block that changed and the vine sits at position + direction. Changes
		/// from above are ignored, and nothing happens unless the changed position is now empty.
		/// </summary>
		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			if (direction == Vector3i.Up)
				return;

			// Get neighbour pos and the higher pos
			var neighborPos = position + direction;
			var upPos = neighborPos + Vector3i.Up;

			byte neighborMeta = map.GetBlockData(neighborPos).Metadata;
			Block block = map.GetBlock(position.X, position.Y, position.Z);
			BlockData upBlockData = map.GetBlockData(upPos);

			byte newMetadata = neighborMeta;

			// If the block is empty
			if (block == null)
			{
				// Find vine face
				int targetDir = 0;
				// This is the same bit-to-offset mapping that BreakBlock uses. Down means the
				// empty block is the one above the vine, which clears bit 16.
				if (direction == Vector3i.Forward)
				{
					targetDir = 4;
				}
				else if (direction == Vector3i.Back)
				{
					targetDir = 1;
				}
				else if (direction == Vector3i.Left)
				{
					targetDir = 8;
				}
				else if (direction == Vector3i.Right)
				{
					targetDir = 2;
				}
				else if (direction == Vector3i.Down)
				{
					targetDir = 16;
				}

				if (targetDir != 0)
				{
					// Check if the neighbour has the same face
					if ((neighborMeta & targetDir) == targetDir)
					{
						// One of these is true:
						// - We broke the block below
						// - The upper block has changed and no longer has opposite vine direction
						if (direction == Vector3i.Down || upBlockData.Id != Id
						    || (upBlockData.Id == Id && ((upBlockData.Metadata & targetDir) == 0)))
						{
							// Example: a vine with 0x05 loses its Forward support and has no vine
							// above it, so bit 4 clears to 0x01 and is written back; a vine with
							// 0x04 would reach 0 and be broken.
							newMetadata = (byte) (neighborMeta ^ targetDir);
						}
					}
				}
				if (newMetadata == 0)
				{
					BreakBlock(map, blockProcessService, neighborPos, sendEvent: false);
				}
				else if (newMetadata != neighborMeta)
				{
					blockProcessService.PutBlockData(Id, newMetadata, neighborPos, false, false);

				}
			}
		}

        /// <summary>
        /// Before this vine is removed, the vine directly below is checked: each of its side bits 1
        /// to 8 survives only if a solid cube still stands at the matching support position; bit 16
        /// is not tested. An emptied lower vine is broken through this same override, so pruning
        /// can cascade down a column of vines, each lower one removed before the one above.
        /// </summary>
        public override void BreakBlock(IMap map, IBlocksProcessService blockProcessService, Vector3i position, float? particlesLight = null,
            bool sendEvent = true)
        {
			Vector3i belowPos = position + Vector3i.Down;
			BlockData belowBlockData = map.GetBlockData(belowPos.X, belowPos.Y, belowPos.Z);
			Block belowBlock = map.GetBlock(belowBlockData.Id);
			byte belowMeta = belowBlockData.Metadata;
			byte newMetadata = belowMeta;

			// Check if vine is below the block that's gonna be broken
			if (belowBlock != null && belowBlock.Id == Id)
			{
				// Find all meta bits in the block below
				for (byte i = 1 << 0; i < (1 << 4); i <<= 1)
				{
					if ((belowMeta & i) != i)
						continue;

					Vector3i blockPos = Vector3i.Zero;
					switch (i)
					{
						case 4:
							blockPos = Vector3i.Forward;
							break;
						case 1:
							blockPos = Vector3i.Back;
							break;
						case 8:
							blockPos = Vector3i.Left;
							break;
						case 2:
							blockPos = Vector3i.Right;
							break;
					}
					// belowPos minus the offset is the same support position that
					// OnNeighborBlockChange watches for that bit.
					var alphaPos = belowPos - blockPos;
					belowBlock = map.GetBlock(alphaPos.X, alphaPos.Y, alphaPos.Z);

					if (belowBlock == null || !belowBlock.IsCube || !belowBlock.IsSolid)
						newMetadata ^= i;
				}
				// If new metadata is empty make the block beneath air
				if (newMetadata == 0)
				{
					BreakBlock(map, blockProcessService, belowPos, sendEvent: false);
				}
				// If not empty and changed, update block
				else if (newMetadata != belowMeta)
				{
					blockProcessService.PutBlockData(Id, newMetadata, belowPos, false, false);
				}
			}

			// Carry on normal changes
			base.BreakBlock(map, blockProcessService, position, particlesLight, sendEvent);
		}
	}
}
