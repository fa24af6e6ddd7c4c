/*
 * Stone block with seven named variants, of which only metadata 0 is valid for placement. Variant
 * 0 maps to the stone texture and the rest to missing_block. Display names live in the static
 * StoneNames array, shared by every instance, which stays null per entry until UpdateLocalization
 * fills it from StoneTypes.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class StoneBlock : Block
	{
		public static string[] StoneTypes = {
			LangResources.Blocks.StoneBlock,
			LangResources.Blocks.Granite,
			LangResources.Blocks.PolishedGranite,
			LangResources.Blocks.Diorite,
			LangResources.Blocks.PolishedDiorite,
			LangResources.Blocks.Andesite,
			LangResources.Blocks.PolishedAndesite,
		};
		public static string[] StoneNames = new string[StoneTypes.Length];

		private static readonly string[] TexturesName = {
			"stone",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block",
			"missing_block"
		};

		private readonly Rect[] _textures = new Rect[7];

		public StoneBlock(byte id) : base(id, BlockMaterial.Stone)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
			byte metaData = 0)
		{
			// Metadata beyond the array falls back to variant 0, so 9 returns the stone rect.
			return _textures.Length > metaData ? _textures[metaData] : _textures[0];
		}

		public override int SubBlocksCount
		{
			get { return StoneTypes.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata == 0;
		}

		public override string GetName(byte metaData = 0)
		{
			// The bounds check uses StoneTypes while reading StoneNames; both have seven entries
			// because StoneNames is sized from StoneTypes.
			return StoneTypes.Length > metaData ? StoneNames[metaData] : StoneNames[0];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int index = 0; index < StoneTypes.Length; index++)
			{
				_textures[index] = atlasResources.GetBlockTextureRect(TexturesName[index]);
			}
		}

		public override void UpdateLocalization()
		{
			for (int index = 0; index < StoneTypes.Length; index++)
			{
				StoneNames[index] = LangResources.Get(StoneTypes[index], "Blocks");
			}
		}
	}
}
