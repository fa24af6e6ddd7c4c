/*
 * Slab with a lower variant at metadata 0 and an upper variant at 8. Textures live in dictionaries
 * keyed by those two values, so RegisterTexture must run before GetFace, because a missing key
 * throws.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class RedSandstoneSlabBlock : SlabBlock
	{
		public enum RedSandStoneSlabMetadata
		{
			RedSandstoneSlab = 0,
			UpperRedSandstoneSlab = 8
		}

		/// <summary>
		/// Nine entries so that index 8 reaches the upper slab; entries 1 to 7 are placeholders,
		/// and UpdateLocalization still passes every entry through localization.
		/// </summary>
		public static string[] BlockStepTypes =
		{
			LangResources.Blocks.RedSandstoneSlab,
			"not used",
			"not used",
			"not used",
			"not used",
			"not used",
			"not used",
			"not used",
			LangResources.Blocks.UpperRedSandstoneSlab
		};

		private readonly Dictionary<byte, Rect> _topTexture = new Dictionary<byte, Rect>();
		private readonly Dictionary<byte, Rect> _bottomTexture = new Dictionary<byte, Rect>();
		protected readonly Dictionary<byte, Rect> SideTexture = new Dictionary<byte, Rect>();

		private readonly string[] _blockStepNames = new string[BlockStepTypes.Length];


		public RedSandstoneSlabBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Stone)
		{
		}

		protected override string[] BlockStepNames { get { return _blockStepNames; } }

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// Only the low four bits count, and any value other than 0 or 8 maps to 8; for
			// example, 3 becomes 8.
			byte t = (byte)(metaData & 15);

			if (t != 0 && t != 8)
			{
				t = 8;
			}

			return face == CubeFace.Top ? _topTexture[t] :
				   face == CubeFace.Bottom ? _bottomTexture[t] : SideTexture[t];
		}

		public override int SubBlocksCount
		{
			get
			{
				return BlockStepTypes.Length;
			}
		}

		public override bool IsValidMetadata(short metadata)
		{
			// Only the lower variant is accepted.
			return metadata == 0;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_topTexture[0] = atlasResources.GetBlockTextureRect("red_sandstone_top");
			_bottomTexture[0] = atlasResources.GetBlockTextureRect("red_sandstone_side");
			// The side rectangle is the side texture scaled by factors 1 and 0.5.
			SideTexture[0] = EnhancedMath.Scale(_bottomTexture[0], 1, 0.5f);

			// Variant 8 uses missing_block textures on every face.
			_topTexture[8] = atlasResources.GetBlockTextureRect("missing_block");
			_bottomTexture[8] = atlasResources.GetBlockTextureRect("missing_block");
			SideTexture[8] = EnhancedMath.Scale(_bottomTexture[8], 1, 0.5f);
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < SubBlocksCount; i++)
			{
				BlockStepNames[i] = LangResources.Get(BlockStepTypes[i], "Blocks");
			}
		}
	}
}
