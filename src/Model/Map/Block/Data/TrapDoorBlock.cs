/*
 * Models a thin hatch whose data byte keeps a direction in its low two bits (0 West, 1 North, 2
 * East, 3 South) and a vertical flag in bit 0x04. Placement writes the direction from the clicked
 * side and adds 0x08. Activation flips 0x04, and the size, offset, alpha and face-transform
 * queries read these bits, so without the flag the block is a flat 3/16-thick slab and with it a
 * 3/16-thick upright panel. Mesh building asks GetTransformFace which neighbour each face looks
 * at. OnNeighborBlockChange removes the hatch once the block behind it is gone.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using System;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class TrapDoorBlock : DirectionalBlock
	{
		protected const float BuildOffset = 0.01f;
		private Rect _top;
		private Rect _bottom;
		private Rect _side;

		/// <summary>
		/// The block is not a cube, not solid, transparent and has zero light opacity;
		/// IconLocalYScale is set to the same 3/16 thickness as the slab.
		/// </summary>
		public TrapDoorBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			IsCube = false;
			IsSolid =  false;
			IconLocalYScale = 3f / 16f;
            IsTransparent = IsTransparentTexture = true;
			LightOpacity = 0;
		}

		protected override Vector3 DefaultSize
		{
			get
			{
				return new Vector3(1f, 3f / 16f, 1f);
			}
		}

		/// <summary>
		/// Vertices come from the flat-slab bounds in DefaultSize, whatever the metadata is.
		/// </summary>
		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateTrapBlockBuilder();
			Vertices = Builder.BlockBuilder.Bounds2Vertices(DefaultSize);
		}

		/// <summary>
		/// Example: data 0x04 (vertical, direction 0) gives (3/16, 1, 1), thin along x; 0x05
		/// (direction 1) gives (1, 1, 3/16); any value without 0x04 gives the flat slab.
		/// </summary>
		public override Vector3 GetSize(byte metaData)
		{
		    var isVer = (metaData & 4) == 4;
			if (isVer)
			{
				if ((metaData & 0x03) == 0x02 || (metaData & 0x03) == 0x00)
					return new Vector3(3f / 16f, 1f, 1f);
				return new Vector3(1f, 1f, 3f / 16f);
			}
			return new Vector3(1f, 3f / 16f, 1f);
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		public override Vector3 GetCursorSize(byte metaData)
		{
			return GetSize(metaData) + DefaultCursorSize;
		}

		/// <summary>
		/// With the vertical flag, directions 0 and 2 zero Right and Left, while 1 and 3 zero Front
		/// and Back. Without the flag, Top and Bottom are zeroed. Every other face gets its unit
		/// vector from Vector3i.Directions.
		/// </summary>
		public Vector3i GetAlphaCoords(CubeFace face, byte metaData)
		{
			switch (metaData & 0x07)
			{
				case 0x04:
				case 0x06:
					if (face == CubeFace.Right || face == CubeFace.Left)
						return Vector3i.Zero;
					break;
				case 0x05:
				case 0x07:
					if (face == CubeFace.Front || face == CubeFace.Back)
						return Vector3i.Zero;
					break;
			}
			if ((metaData & 4) == 0)
			{
				if (face == CubeFace.Top || face == CubeFace.Bottom)
					return Vector3i.Zero;
			}
			return Vector3i.Directions[(int)face];
		}

		/// <summary>
		/// Only vertical data moves the box: direction 0 shifts it +0.8025 on x, 2 shifts it
		/// −0.8025 on x, 1 shifts it −0.8025 on z and 3 shifts it +0.8025 on z; &amp; 0x07 masks
		/// 0x08 away.
		/// </summary>
		public override Vector3 GetOffset(byte metaData)
		{
			switch (metaData & 0x07)
			{
				case 0x04:
					return new Vector3(0.8025f, 0f, 0f);
				case 0x05:
					return new Vector3(0f, 0f, -0.8025f);
				case 0x06:
					return new Vector3(-0.8025f, 0f, 0f);
				case 0x07:
					return new Vector3(0f, 0, 0.8025f);
				default:
					return Vector3.zero;
			}
		}

        public override bool IsInteractive
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// The result starts as the face rotated by the low-bit direction. With the vertical flag
		/// set, Front, Top, Back and Bottom are remapped to suit the upright panel, while Left and
		/// Right keep the rotated result.
		/// </summary>
		public CubeFace GetTransformFace(CubeFace face, BlockData blockData)
		{
			var direction = GetDirection(blockData.Data);
			CubeFace result = TransformFace(face, direction);
		    bool up = ((blockData.Data & 4) == 4);
			if (up)
			{
				switch (blockData.Data &7)
				{
					case 4:
					case 6:
						switch (face)
						{
							case CubeFace.Front:
								return CubeFace.Bottom;
							case CubeFace.Top:
								return CubeFace.Left;
							case CubeFace.Back:
								return CubeFace.Top;
							case CubeFace.Bottom:
								return CubeFace.Right;
						}
						break;
					case 5:
					case 7:
						switch (face)
						{
							case CubeFace.Front:
								return CubeFace.Bottom;
							case CubeFace.Top:
								return CubeFace.Front;
							case CubeFace.Back:
								return CubeFace.Top;
							case CubeFace.Bottom:
								return CubeFace.Back;
						}
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Top and Bottom are forced visible and counted up front as 8 vertices. Bits already in
		/// initResult are kept but add no vertices. Example: a flat hatch whose four side
		/// neighbours are air ends with vertexCount 8 + 4 × 4 = 24.
		/// </summary>
		public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
			byte initResult = 0)
		{
			var visibleFaces = (byte)(initResult | (1 << (int)CubeFace.Top) | (1 << (int)CubeFace.Bottom));
			Vector3i localPos = Chunk.ToLocalPosition(worldPos);
			Vector2i chunkPos = Chunk.ToChunkPosition(worldPos);

			IChunk chunk = map.GetChunk(chunkPos);

			vertexCount = 8;
			// Find faces that need to be visible. Check neighbours and see if blocks around are transparent
			var faces = Enum.GetValues(typeof(CubeFace));
			// Bit i stands for the CubeFace whose value is i, so the loop relies on the enum
			// values running from 0.
			for (int i = 0; i < faces.Length; i++)
			{
				var faceValue = (byte)(1 << i);
				if ((visibleFaces & faceValue) == faceValue)
					continue;
				BlockData neighBlockData;
				var face = GetTransformFace((CubeFace)i, blockData);
				Vector3i newPos = localPos + Vector3i.Directions[(int)face];
				// A neighbour inside this chunk is read from the chunk with local coordinates; one
				// across a chunk edge is read from the map with world coordinates.
				if (newPos.X >= 0 && newPos.X < Chunk.SIZE && newPos.Y >= 0 && newPos.Y < Chunk.SIZE_Y && newPos.Z >= 0 && newPos.Z < Chunk.SIZE)
				{
					neighBlockData = chunk.GetBlockData(newPos.X, newPos.Y, newPos.Z);
				}
				else
				{
					var n = worldPos + Vector3i.Directions[(int)face];
					neighBlockData = map.GetBlockData(n.X, n.Y, n.Z);
				}
				// Neighbour Id 255 only raises bit 7 and adds no vertices. A transparent neighbour
				// hides the face only when it has both the same Id and the same data.
				if (neighBlockData.Id == 255)
					visibleFaces |= 1 << 7;
				else if (neighBlockData.Id == BlockFactory.AirId || (neighBlockData.IsTransparent && (neighBlockData.Id != blockData.Id || neighBlockData.Data != blockData.Data)))
				{
					visibleFaces |= faceValue;
					vertexCount += 4;
				}
			}
			return visibleFaces;
		}

		/// <summary>
		/// Only the low two bits count, so neither the vertical flag nor 0x08 changes the
		/// direction.
		/// </summary>
		public override CardinalDirections GetDirection(int direction)
		{
			switch (direction &3)
			{
				case 0x01:
					return CardinalDirections.North;
				case 0x03:
					return CardinalDirections.South;
				case 0x02:
					return CardinalDirections.East;
				case 0x00:
					return CardinalDirections.West;
				default:
					return CardinalDirections.North;
			}
		}

		/// <summary>
		/// Flat: y is lifted by 1 − 0.1875 = 0.8125, so the 3/16 slab sits at the top of the cell.
		/// Vertical: direction 0 shifts by 0.8125 on x, 3 shifts by 0.8125 on z, and 1 or 2 stay at
		/// the cell origin.
		/// </summary>
		public override Vector3 GetCollisionOffset(byte metaData)
		{
		    var isVer = (metaData & 4) == 4;
			if (!isVer)
				return new Vector3(0f, 1 - 0.1875f, 0f);
            switch (metaData & 3)
			{
				case 0x00:
					return new Vector3(1 - 0.1875f, 0f, 0f);
				case 0x03:
					return new Vector3(0f, 0f, 1 - 0.1875f);
				default:
					return Vector3.zero;
			}
		}

		public override Vector3 GetCursorOffset(byte metaData)
		{
			return GetCollisionOffset(metaData);
		}

		/// <summary>
		/// All four sides share the narrow _side rect; RegisterTexture has to run first, or these
		/// fields still hold default rects.
		/// </summary>
		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (face)
			{
				case CubeFace.Front:
				case CubeFace.Back:
				case CubeFace.Right:
				case CubeFace.Left:
					return _side;
				case CubeFace.Top:
					return _top;
				case CubeFace.Bottom:
					return _bottom;
				default:
					return new Rect(0f, 0f, 0f, 0f);
			}
		}

		/// <summary>
		/// Id 167 uses the iron texture and every other id the wood one; top and bottom take the
		/// whole rect, and the sides take a copy scaled by 3/16 and 0.1 through EnhancedMath.Scale.
		/// </summary>
		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			var state = "wood";
			if (Id == 167)
				state = "iron";
			_top = atlasResources.GetBlockTextureRect("trapdoor_"+state);
			_bottom = atlasResources.GetBlockTextureRect("trapdoor_" + state);
			_side = EnhancedMath.Scale(atlasResources.GetBlockTextureRect("trapdoor_" + state), 3f / 16f, 0.1f);
		}

		/// <summary>
		/// Accepts only a side face of a non-null block that is not transparent, not leaves and not
		/// Id 60 or 44, and base.CanBePlaced must agree as well.
		/// </summary>
		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			var side1 = side != CardinalDirections.Bottom && side != CardinalDirections.Top;
			var block = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
			var canReplace = block != null &&
						!block.IsTransparent && block.Material != BlockMaterial.Leaves && block.Id != 60 && block.Id != 44;
			return side1 && canReplace && base.CanBePlaced(map, side, hitPosition);
		}

		/// <summary>
		/// XOR with 0x04 switches between the flat and upright shapes; the new data is written
		/// through PutBlockData and the position is returned.
		/// </summary>
		public override Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
		{
		    blockData.Data = (byte)(blockData.Data ^ 0x04);
		    blocksProcessService.PutBlockData(blockData.Id, blockData.Data, position, false,false);
		    return position;
		}

		/// <summary>
		/// The hatch is read at position + direction, and changes above or below are ignored. Each
		/// direction checks the block on its opposite side: 0 East, 2 West, 1 South, 3 North. A
		/// missing block there removes the hatch with sendEvent true.
		/// </summary>
		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			if (direction == Vector3i.Up || direction == Vector3i.Down)
				return;
			position += direction;
			var metaData = map.GetBlockData(position).Data;
			var needBreak = false;
			switch (metaData & 0x03)
			{
				case 0x00:
					var sidePos = position + CardinalDirections.East;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x02:
					sidePos = position + CardinalDirections.West;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x01:
					sidePos = position + CardinalDirections.South;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
				case 0x03:
					sidePos = position + CardinalDirections.North;
					needBreak = map.GetBlock(sidePos.X, sidePos.Y, sidePos.Z) == null;
					break;
			}
			if (needBreak)
			{
				BreakBlock(map, blockProcessService, position, sendEvent: true);
			}
		}

		/// <summary>
		/// Clicked East gives 2, West 0, South 3, North 1, and any other side 2. Bit 0x08 is always
		/// added, and the other methods mask it away with &amp; 7, &amp; 3 or &amp; 4.
		/// </summary>
		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			var metadata = new BlockMetadata();
            switch (direction)
            {
                case CardinalDirections.East:
                    metadata.DataLo = 0x02;
                    break;
                case CardinalDirections.West:
                    metadata.DataLo = 0x00;
                    break;
                case CardinalDirections.South:
                    metadata.DataLo = 0x03;
                    break;
                case CardinalDirections.North:
                    metadata.DataLo = 0x01;
                    break;
                default:
                    metadata.DataLo = 0x02;
                    break;
            }
            metadata.DataLo |= 0x08;
			return metadata;
		}
	}
}
