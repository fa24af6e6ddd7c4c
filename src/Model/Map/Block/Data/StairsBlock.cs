/*
 * Stairs block that builds its collision boxes, face textures and per-part face masks from a
 * metadata byte. The low two bits of that byte pick one of four facings, and bit 4 moves the stair
 * into the upper half. AddCollisionBoxesToList and the part-based GetVisibleFaces both probe the
 * two neighbours along the facing axis with CheckNeighborBlock, and its -1/0/1 result decides
 * whether an extra corner piece is used. Each collision box combines GetCollisionOffset and
 * GetSize for its index. RegisterTexture must run before GetFace or GetTopFace, because the rects
 * are cached in fields and stay default until then.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class StairsBlock : Block
	{
		/// <summary>
		/// These fields hold the full texture rect and three scaled copies: height halved, width
		/// halved, and both halved. All four are filled by RegisterTexture.
		/// </summary>
		private Rect _texture;
		private Rect _textureScaleY;
		private Rect _textureScaleX;
		private Rect _textureScaleXY;

		/// <summary>
		/// The flags describe a partial shape: not a cube, transparent with a transparent texture,
		/// zero light opacity and not solid. IconLocalYScale of 0.5 scales the icon's height.
		/// </summary>
		public StairsBlock(byte id, BlockMaterial blockMaterial) : base(id, blockMaterial)
		{
			IsCube = false;
			IsTransparent = IsTransparentTexture = true;
			LightOpacity = 0;
			IconLocalYScale = 0.5f;
			IsSolid = false;
		}

		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateStairsBlockBuilder();
			Vertices = BlockBuilder.Vertices;
		}

		public override bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB,
			System.Collections.Generic.List<AABB> collisionList)
		{
			bool flag = false;
			Vector3i nearBlockPosition = new Vector3i();
			Vector3i nearBlockSecondPosition = new Vector3i();
			Vector3i currPos = new Vector3i(x, y, z);

			// The facing picks the axis to probe. The first offset becomes block1, passed on as
			// isInternal, and the second becomes block2, passed on as isExternal. For example,
			// data 2 probes Back first and Forward second.
			switch (blockData.Data & 3)
			{
				case 3:
					nearBlockPosition = Vector3i.Forward;
					nearBlockSecondPosition = Vector3i.Back;
					break;
				case 1:
					nearBlockPosition = Vector3i.Right;
					nearBlockSecondPosition = Vector3i.Left;
					break;
				case 2:
					nearBlockPosition = Vector3i.Back;
					nearBlockSecondPosition = Vector3i.Forward;
					break;
				case 0:
					nearBlockPosition = Vector3i.Left;
					nearBlockSecondPosition = Vector3i.Right;
					break;
			}
			var block1 = CheckNeighborBlock(map, currPos, currPos + nearBlockPosition);
			var block2 = CheckNeighborBlock(map, currPos, currPos + nearBlockSecondPosition);
			// There are normally two boxes, the slab and the step. A third box is added when
			// block1 is +1 or -1, so block1 = -1 gives bounds 3.
			var bounds = 2 + Mathf.Abs(block1);
			for (var i = 0; i < bounds; ++i)
			{
				var aabb = GetCollisionBoundingBox(blockData, x, y, z, i, block2, block1);
				// A box counts only if it overlaps the entity's box and this block data is an
				// obstacle; otherwise the loop skips it.
				if (aabb == null || !entityAABB.IntersectWith(aabb) || !blockData.IsObstacle)
					continue;

				flag = true;
				// With no list the method acts as a yes/no test and returns at the first
				// overlapping box.
				if (collisionList != null)
				{
					collisionList.Add(aabb);
				}
				else
				{
					return true;
				}
			}
			return flag;
		}

		/// <summary>
		/// upperHalf carries the box index 0..2. The max corner is position + offset + size, so
		/// size is shifted by the offset first. Example: facing 2 with no neighbouring stairs,
		/// index 1 gives offset (0,0,0.5) and size (1,1,0.5), so the box runs from (x,y,z+0.5) to
		/// (x+1,y+1,z+1).
		/// </summary>
		private AABB GetCollisionBoundingBox(BlockData blockData, int x, int y, int z, int upperHalf, int isExternal, int isInternal)
		{
			var offset = GetCollisionOffset(blockData.Data, upperHalf, isExternal, isInternal);
			var size = GetSize(blockData.Data, upperHalf, isExternal) + offset;

			return AABB.AABBPool.GetAABB(x + offset.x, y + offset.y, z + offset.z, x + size.x, y + size.y, z + size.z);
		}

		private Vector3 GetSize(byte metaData, int upperHalf, int isExternal)
		{
			// Index 0 is the full-footprint slab, half a block high.
			if (upperHalf == 0)
			{
				return new Vector3(1.0f, 0.5f, 1.0f);
			}
			// Index 2, or any non-zero isExternal, yields a 0.5 x 1 x 0.5 quarter column.
			// Otherwise the step is half a block deep along z for facings 2 and 3, and along x for
			// facings 0 and 1.
			if (upperHalf == 2 || isExternal != 0)
			{
				return new Vector3(0.5f, 1.0f, 0.5f);
			}
			switch (metaData & 3)
			{
				case 2:
					return new Vector3(1.0f, 1.0f, 0.5f);
				case 3:
					return new Vector3(1.0f, 1.0f, 0.5f);
				case 0:
					return new Vector3(0.5f, 1.0f, 1.0f);
				case 1:
					return new Vector3(0.5f, 1.0f, 1.0f);
				default:
					return new Vector3(1.0f, 1.0f, 0.5f);
			}
		}

		private Vector3 GetCollisionOffset(byte metaData, int upperHalf, int isExternal, int isInternal)
		{
			// Bit 4 lifts the slab to the top half. For data 6, box 0 gets offset (0,0.5,0) and
			// spans y+0.5 to y+1.
			float upperSlab = (metaData & 4) == 4 ? 0.5f : 0;
			if (upperHalf == 0)
			{
				return new Vector3(0, upperSlab, 0);
			}
			if (upperHalf == 1)
			{
				switch (metaData & 3)
				{
					case 3:
						// Mathf.Max keeps one sign only: 0.5 * 1 gives 0.5, while 0 or -1 give 0.
						// The negated forms react to -1 instead, so +1 and -1 neighbours push the
						// quarter column into opposite halves of the cell.
						return new Vector3(Mathf.Max(0.5f * isExternal, 0), 0, 0.0f);
					case 0:
						return new Vector3(0.5f, 0, Mathf.Max(0.5f * -isExternal, 0));
					case 2:
						return new Vector3(Mathf.Max(0.5f * isExternal, 0), 0, 0.5f);
					case 1:
						return new Vector3(0, 0, Mathf.Max(0.5f * -isExternal, 0));
				}
				return Vector3.zero;
			}
			// Index 2 is only built when block1 is non-zero, and it positions the extra column
			// from isInternal in the same way.
			if (upperHalf == 2)
			{
				switch (metaData & 3)
				{
					case 3:
						return new Vector3(Mathf.Max(0.5f * isInternal, 0), 0, 0.5f);
					case 0:
						return new Vector3(0, 0, Mathf.Max(0.5f * -isInternal, 0));
					case 2:
						return new Vector3(Mathf.Max(0.5f * isInternal, 0), 0, 0);
					case 1:
						return new Vector3(0.5f, 0, Mathf.Max(0.5f * -isInternal, 0));
				}
				return Vector3.zero;
			}
			return Vector3.zero;
		}

		/// <summary>
		/// The cursor size ignores metadata and is always a full cube plus the base
		/// DefaultCursorSize.
		/// </summary>
		public override Vector3 GetCursorSize(byte metaData)
		{
			return Vector3.one + DefaultCursorSize;
		}

		/// <summary>
		/// Sides use the half-height rect and top and bottom use the full rect; direction and
		/// metadata are not consulted.
		/// </summary>
		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (face)
			{
				case CubeFace.Front:
				case CubeFace.Back:
				case CubeFace.Right:
				case CubeFace.Left:
					return _textureScaleY;

				case CubeFace.Top:
				case CubeFace.Bottom:
					return _texture;
			}
			return _texture;
		}

		/// <summary>
		/// isScaleXY overrides everything else. For top and bottom, the rect is halved along the
		/// same axis that GetSize halves the step: ScaleY for facings 2 and 3, ScaleX for facings 0
		/// and 1.
		/// </summary>
		public virtual Rect GetTopFace(CubeFace face, BlockData blockData, bool isScaleXY = false)
		{
			if (isScaleXY)
			{
				return _textureScaleXY;
			}

			switch (face)
			{
				case CubeFace.Front:
				case CubeFace.Back:
				case CubeFace.Right:
				case CubeFace.Left:
					return _textureScaleY;

				case CubeFace.Top:
				case CubeFace.Bottom:
					switch (blockData.Data & 3)
					{
						case 2:
						case 3:
							return _textureScaleY;
						case 0:
						case 1:
							return _textureScaleX;
					}
					return _textureScaleY;
			}
			return _textureScaleY;
		}

		/// <summary>
		/// The same atlas rect is fetched four times and scaled by (1,0.5), (0.5,1) and (0.5,0.5)
		/// for the cached variants.
		/// </summary>
		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_texture = atlasResources.GetBlockTextureRect(TextureName);
			_textureScaleY = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(TextureName), 1, 0.5f);
			_textureScaleX = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(TextureName), 0.5f, 1);
			_textureScaleXY = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(TextureName), 0.5f, 0.5f);
		}

		/// <summary>
		/// Only the low two bits count, so the upper-half bit does not change the result, and the
		/// default branch cannot be reached after masking.
		/// </summary>
		public override CardinalDirections GetDirection(int direction)
		{
			switch (direction & 3)
			{
				case 2:
					return CardinalDirections.South;
				case 3:
					return CardinalDirections.North;
				case 1:
					return CardinalDirections.East;
				case 0:
					return CardinalDirections.West;
				default:
					return CardinalDirections.North;
			}
		}

		/// <summary>
		/// This overload reports a fixed vertex count of 8 * 7 and no face bits; per-part masks
		/// come from the overload that takes part.
		/// </summary>
		public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
		{
			vertexCount = 8 * 7;
			return 0;
		}

		/// <summary>
		/// Builds a mask with one bit per Vector3i.Directions index, set for each neighbour that
		/// passes the rules below. A neighbour with id 255 sets bit 128 instead of its own bit. The
		/// axis probing mirrors AddCollisionBoxesToList.
		/// </summary>
		public byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, int part)
		{
			Vector3i nearBlockPosition = new Vector3i();
			Vector3i nearBlockSecondPosition = new Vector3i();
			
			switch (blockData.Data & 3)
			{
			 	case 3:
					nearBlockPosition = Vector3i.Forward;
					nearBlockSecondPosition = Vector3i.Back;
					break;
				case 1:
					nearBlockPosition = Vector3i.Right;
					nearBlockSecondPosition = Vector3i.Left;
					break;
				case 2:
					nearBlockPosition = Vector3i.Back;
					nearBlockSecondPosition = Vector3i.Forward;
					break;
				case 0:
					nearBlockPosition = Vector3i.Left;
					nearBlockSecondPosition = Vector3i.Right;
					break;
			}

			byte flags = 0;
			// num is 1 for upper stairs, which swaps which of indices 4 and 5 is excluded below.
			int num = (blockData.Data & 4) == 4 ? 1 : 0;
			int block1 = CheckNeighborBlock(map, worldPos, worldPos + nearBlockPosition);
			int block2 = CheckNeighborBlock(map, worldPos, worldPos + nearBlockSecondPosition);
			var localPos = Chunk.ToLocalPosition(worldPos);
			var chunkPos = Chunk.ToChunkPosition(worldPos);
			var chunk = map.GetChunk(chunkPos);
			
			for (int index = 0; index < Vector3i.Directions.Length; ++index)
			{
				var flag = (byte) (1 << index);
				if ((flags & flag) == flag)
					continue;

				BlockData sideBlockData;
				var xyz = localPos + Vector3i.Directions[index];
				// Neighbours inside this chunk (x and z in 0..15, y below Chunk.SIZE_Y) are read
				// from the chunk directly; all others go through the map.
				if (xyz.X >= 0 && xyz.X < 16 && xyz.Y >= 0 && xyz.Y < Chunk.SIZE_Y && xyz.Z >= 0 && xyz.Z < 16)
				{
					sideBlockData = chunk.GetBlockData(xyz.X, xyz.Y, xyz.Z);
				}
				else
				{
					var pos = worldPos + Vector3i.Directions[index];
					sideBlockData = map.GetBlockData(pos.X, pos.Y, pos.Z);
				}
				var block = map.GetBlock(sideBlockData.Id);
				bool isTransparent = sideBlockData.IsTransparent;
				
				if (sideBlockData.Id != 255)
				{
					// For parts above 0, index 5 - num never gets a bit, whatever the neighbour.
					if (part > 0 && index == 5 - num)
						continue;
					// Opaque stair neighbours follow extra rules. Part 0 keeps only index 4 or 5,
					// excluding 5 - num, and parts above 0 drop 4 + num. Each facing then drops
					// one side index. For facings 2 and 3, index 2 drops when the neighbour value
					// is >= 0 and index 3 when it is <= 0. Facings 0 and 1 use indices 1 and 0 the
					// same way. Parts 0 and 1 test block2, part 2 tests block1, and a value of 0
					// drops both.
					if (!isTransparent && block is StairsBlock)
					{
						if (part == 0 && index != 4 && index != 5)
							continue;
						if (part == 0 && index == 5 - num)
							continue;
						if (part > 0 && index == 4 + num)
							continue;

						switch (blockData.Data & 3)
						{
							case 3:
								if (index == 1)
									continue;
								if (index == 2 && block2 >= 0 && part < 2)
									continue;
								if (index == 3 && block2 <= 0 && part < 2)
									continue;
								if (index == 2 && block1 >= 0 && part == 2)
									continue;
								if (index == 3 && block1 <= 0 && part == 2)
									continue;
								break;
							case 1:
								if (index == 3)
									continue;
								if (index == 0 && block2 <= 0 && part < 2)
									continue;
								if (index == 1 && block2 >= 0 && part < 2)
									continue;
								if (index == 0 && block1 <= 0 && part == 2)
									continue;
								if (index == 1 && block1 >= 0 && part == 2)
									continue;
								break;
							case 2:
								if (index == 0)
									continue;
								if (index == 2 && block2 >= 0 && part < 2)
									continue;
								if (index == 3 && block2 <= 0 && part < 2)
									continue;
								if (index == 2 && block1 >= 0 && part == 2)
									continue;
								if (index == 3 && block1 <= 0 && part == 2)
									continue;
								break;
							case 0:
								if (index == 2)
									continue;
								if (index == 0 && block2 <= 0 && part < 2)
									continue;
								if (index == 1 && block2 >= 0 && part < 2)
									continue;
								if (index == 0 && block1 <= 0 && part == 2)
									continue;
								if (index == 1 && block1 >= 0 && part == 2)
									continue;
								break;
						}
					}
					else if(!isTransparent)
					{
						switch (blockData.Data & 3)
						{
							case 3:
								if ((index == 0 || index == 1) && part == 2)
									continue;
								break;
							case 1:
								if ((index == 2 || index == 3) && part == 2)
									continue;
								break;
							case 2:
								if ((index == 0 || index == 1) && part == 2)
									continue;
								break;
							case 0:
								if ((index == 2 || index == 3) && part == 2)
									continue;
								break;
						}
					}
					flags |= flag;
				}
				else
					flags |= 128;
			}
			return flags;
		}

		/// <summary>
		/// Returns 0 unless the other cell holds stairs with the same upper-half bit and a facing
		/// on the other axis. In that case West or North gives +1 and East or South gives -1. For
		/// example, self South with other West returns 1. This block's data is re-read from the map
		/// at selfPosition.
		/// </summary>
		public int CheckNeighborBlock(IMap map, Vector3i selfPosition, Vector3i otherPosition)
		{
			var block = map.GetBlock(otherPosition.X, otherPosition.Y, otherPosition.Z);
			if (block is StairsBlock)
			{
				var otherBlockData = map.GetBlockData(otherPosition.X, otherPosition.Y, otherPosition.Z);
				var otherDirection = GetDirection(otherBlockData.Data);
				var selfBlockData = map.GetBlockData(selfPosition.X, selfPosition.Y, selfPosition.Z);
				var selfDirection = GetDirection(selfBlockData.Data);
				var selfIsUp = (selfBlockData.Data & 4) == 4;
				var otherIsUp = (otherBlockData.Data & 4) == 4;
				// Stairs whose upper-half bits differ never connect.
				if (!selfIsUp && otherIsUp || selfIsUp && !otherIsUp)
					return 0;

				switch (selfDirection)
				{
					case CardinalDirections.North:
					case CardinalDirections.South:
						switch (otherDirection)
						{
							case CardinalDirections.North:
							case CardinalDirections.South:
								break;
							case CardinalDirections.West:
								return 1;
							case CardinalDirections.East:
								return -1;
						}
						break;
					case CardinalDirections.East:
					case CardinalDirections.West:
						switch (otherDirection)
						{
							case CardinalDirections.South:
								return -1;
							case CardinalDirections.North:
								return 1;
							case CardinalDirections.East:
							case CardinalDirections.West:
								break;
						}
						break;
				}
			}
			return 0;
		}

		/// <summary>
		/// The horizontal directions map to East 0, West 1, North 2 and South 3. Bottom sets only
		/// bit 4, giving facing 0 in the upper half, and any other direction leaves the metadata at
		/// 0.
		/// </summary>
		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			BlockMetadata blockMetadata = new BlockMetadata();
			switch (direction)
			{
				case CardinalDirections.East:
					blockMetadata.DataLo = 0;
					break;
				case CardinalDirections.West:
					blockMetadata.DataLo = 1;
					break;
				case CardinalDirections.South:
					blockMetadata.DataLo = 3;
					break;
				case CardinalDirections.North:
					blockMetadata.DataLo = 2;
					break;
				case CardinalDirections.Bottom:
					blockMetadata.DataLo |= 4;
					break;
			}
			return blockMetadata;
		}
	}
}
