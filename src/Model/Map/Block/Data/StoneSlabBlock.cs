/*
 * Stone-type slab family extending SlabBlock, with sixteen named entries whose second eight are
 * upper variants. Only the first seven have real top and side textures. GetFace reduces metadata
 * to its low three bits and clamps the result to 6, so an upper variant draws with the texture of
 * its lower twin, and placement accepts only 0..6. RegisterTexture and UpdateLocalization fill
 * per-instance rect and name arrays; names go through the BlockStepNames property.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class StoneSlabBlock : SlabBlock
	{
		public static string[] BlockStepTypes = {
			LangResources.Blocks.StoneSlab,
			LangResources.Blocks.SandstoneSlab,
			LangResources.Blocks.StoneWoodenSlab,
			LangResources.Blocks.CobblestoneSlab,
			LangResources.Blocks.BricksSlab,
			LangResources.Blocks.StoneBrickSlab,
			LangResources.Blocks.NetherBrickSlab,
			LangResources.Blocks.QuartzSlab,
			LangResources.Blocks.UpperStoneSlab,
			LangResources.Blocks.UpperSandstoneSlab,
			LangResources.Blocks.UpperStoneWoodenSlab,
			LangResources.Blocks.UpperCobblestoneSlab,
			LangResources.Blocks.UpperBricksSlab,
			LangResources.Blocks.UpperStoneBrickSlab,
			LangResources.Blocks.UpperNetherBrickSlab,
			LangResources.Blocks.UpperQuartzSlab
		};

		/// <summary>
		/// Top and side texture lists must hold as many entries as BlockStepTypes, because
		/// RegisterTexture indexes them up to SubBlocksCount.
		/// </summary>
		private static readonly string[] BlockStepTextures = {
			"stoneslab_top",
			"sandstone_top",
			"wood",
			"cobble",
			"brick",
			"stone_brick",
			"nether_brick",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
		};

		private static readonly string[] BlockStepSideTextures = {
			"stoneslab_side",
			"sandstone_side",
			"wood",
			"cobble",
			"brick",
			"stone_brick",
			"nether_brick",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
		};

		public enum StoneSlabMetadata
		{
			StoneSlab,
			SandstoneSlab,
			StoneWoodenSlab,
			CobblestoneSlab,
			BricksSlab,
			StoneBrickSlab,
			NetherBrickSlab,
			QuartzSlab,
			UpperStoneSlab,
			UpperSandstoneSlab,
			UpperStoneWoodenSlab,
			UpperCobblestoneSlab,
			UpperBricksSlab,
			UpperStoneBrickSlab,
			UpperNetherBrickSlab,
			UpperQuartzSlab
		}

		private readonly string[] _blockStepNames = new string[BlockStepTypes.Length];
		protected readonly Rect[] Textures = new Rect[BlockStepTextures.Length];
		protected readonly Rect[] SideTextures = new Rect[BlockStepSideTextures.Length];

		public StoneSlabBlock(byte id) : base(id, BlockMaterial.Stone)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
			byte metaData = 0)
		{
			// Example: metadata 13 gives 13 & 7 = 5, the stone_brick pair, while 7 and 15 both
			// clamp to 6.
			int index = Mathf.Clamp(metaData & 7, 0, 6);
			switch (face)
			{
				case CubeFace.Top:
					return Textures[index];

				case CubeFace.Bottom:
					// Only metadata 1 uses the side rect on the bottom, passed through Scale with
					// factors 1 and 1; every other bottom reuses the top rect.
					return metaData == 1 ? EnhancedMath.Scale(SideTextures[index], 1.0f, 1.0f) : Textures[index];

				default:
					return SideTextures[index];
			}
		}

		public override int SubBlocksCount
		{
			get { return BlockStepTypes.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata <= 6;
		}

		protected override string[] BlockStepNames
		{
			get { return _blockStepNames; }
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int index = 0; index < SubBlocksCount; index++)
			{
				Textures[index] = atlasResources.GetBlockTextureRect(BlockStepTextures[index]);
				// Side rects are stored at half height, while top rects keep their full atlas
				// size.
				SideTextures[index] = EnhancedMath.Scale(atlasResources.GetBlockTextureRect(BlockStepSideTextures[index]),
					1, 0.5f);
			}
		}

		public override void UpdateLocalization()
		{
			for (int index = 0; index < SubBlocksCount; index++)
			{
				// Names are written through the BlockStepNames property, which returns this
				// instance's _blockStepNames array.
				BlockStepNames[index] = LangResources.Get(BlockStepTypes[index],
					"Blocks");
			}
		}
	}
}
