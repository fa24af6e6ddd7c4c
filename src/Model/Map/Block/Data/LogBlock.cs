/*
 * Wood log with four species in the low two metadata bits and an axis in bits 2–3. GetMetadata
 * packs both from the placement direction and the selected subtype, and GetFace unpacks them to
 * put the end-grain texture on the two faces along the axis and bark on the rest.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LogBlock : Block
	{
		private static readonly string[] LogTypes = new string[]
		{
			LangResources.Blocks.WoodOak,
			LangResources.Blocks.WoodSpruce,
			LangResources.Blocks.WoodBirch,
			LangResources.Blocks.WoodJungle
		};

		private static readonly string[] LogNames = new string[LogTypes.Length];

		/// <summary>
		/// Species values for the low two bits, in the same order as LogTypes and _sideTextures.
		/// </summary>
		public enum LogMetadata
		{
			Oak = 0,
			Spruce,
			Birch,
			Jungle
		}

		private Rect _topTexture;
		private readonly Rect[] _sideTextures = new Rect[4];

		public LogBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Wood)
		{
		}

		public override void InitBuilder(Builder.IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateLogBlockBuilder();
			Vertices = Builder.BlockBuilder.Bounds2Vertices(DefaultSize);
		}

		/// <summary>
		/// Axis bits 0 put end grain on Top/Bottom, 4 on Right/Left, 8 on Front/Back and 12 on no
		/// face. Example: metadata 6 has axis 4 and species 2, so Right/Left get _topTexture and
		/// the other faces get _sideTextures[2].
		/// </summary>
		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			int orientedNumber = metaData & 12;

			if (orientedNumber != 12)
			{
				switch (face)
				{
					case CubeFace.Top:
					case CubeFace.Bottom:
						if (orientedNumber == 0)
							return _topTexture;
						break;
					case CubeFace.Right:
					case CubeFace.Left:
						if (orientedNumber == 4)
							return _topTexture;
						break;
					case CubeFace.Front:
					case CubeFace.Back:
						if (orientedNumber == 8)
							return _topTexture;
						break;
				}
			}
			else
			{
				metaData ^= 12;
			}

			int logType = metaData & 3;

			return _sideTextures.Length > logType ? _sideTextures[logType] : _sideTextures[0];
		}

		public override int SubBlocksCount
		{
			get { return LogTypes.Length; }
		}

		public override string GetName(byte metaData = 0)
		{
			int logType = metaData & 3;

			return LogTypes.Length > logType ? LogNames[logType] : LogNames[0];
		}

		public override bool IsValidMetadata(short metadata)
		{
			// Only bare species 0 to 3 pass; any metadata with axis bits set is above this range.
			return metadata < SubBlocksCount;
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		/// <summary>
		/// The axis is 2 minus bits 1–2 of the direction value, shifted into bits 2–3 and OR'd with
		/// the subtype. Traced: 0 gives 8, 1 gives 4 and 2 gives 0. A value of 3 gives −4, which
		/// after OR with subtype s and masking to a byte is 252+s; its axis bits read 12, so every
		/// face shows bark.
		/// </summary>
		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos,
			byte currentSubBlock)
		{
			return new BlockMetadata
			{
				DataLo = (byte) (((2 - (((int) direction >> 1) & 3)) << 2 | currentSubBlock) & 0xFF)
			};
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_topTexture = atlasResources.GetBlockTextureRect("tree_top");
			_sideTextures[0] = atlasResources.GetBlockTextureRect("tree_side");
			_sideTextures[1] = atlasResources.GetBlockTextureRect("tree_spruce");
			_sideTextures[2] = atlasResources.GetBlockTextureRect("tree_birch");
			_sideTextures[3] = atlasResources.GetBlockTextureRect("tree_jungle");
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < LogTypes.Length; i++)
			{
				LogNames[i] = LangResources.Get(LogTypes[i], "Blocks");
			}
		}
	}
}
