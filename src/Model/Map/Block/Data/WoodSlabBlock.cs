using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	/// <summary>
	/// Wooden slabs of the six woods: metadata 0..5 are the lower halves, 8..13 the upper ones;
	/// textures are picked by the wood (the low three bits), so both halves look alike.
	/// </summary>
	public class WoodSlabBlock : SlabBlock
	{
		public static string[] BlockStepTypes =
		{
			LangResources.Blocks.OakWoodSlab,
			LangResources.Blocks.SpruceWoodSlab,
			LangResources.Blocks.BirchWoodSlab,
			LangResources.Blocks.JungleWoodSlab,
			LangResources.Blocks.AcaciaWoodSlab,
			LangResources.Blocks.DarkOakWoodSlab,
			"not used",
			"not used",
			LangResources.Blocks.UpperOakWoodSlab,
			LangResources.Blocks.UpperSpruceWoodSlab,
			LangResources.Blocks.UpperBirchWoodSlab,
			LangResources.Blocks.UpperJungleWoodSlab,
			LangResources.Blocks.UpperAcaciaWoodSlab,
			LangResources.Blocks.UpperDarkOakWoodSlab
		};

		/// <summary>
		/// One plank texture per wood, in the order of the wood metadata.
		/// </summary>
		private static readonly string[] WoodTextures =
		{
			"wood",
			"wood_spruce",
			"wood_birch",
			"wood_jungle",
			"missing_block",
			"missing_block"
		};

		private readonly string[] _blockStepNames = new string[BlockStepTypes.Length];
		protected readonly Rect[] Textures = new Rect[WoodTextures.Length];
		protected readonly Rect[] SideTextures = new Rect[WoodTextures.Length];

		public WoodSlabBlock(byte id) : base(id, BlockMaterial.Wood)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
			byte metaData = 0)
		{
			var index = Mathf.Clamp(metaData & 7, 0, WoodTextures.Length - 1);
			return face == CubeFace.Top || face == CubeFace.Bottom ? Textures[index] : SideTextures[index];
		}

		public override int SubBlocksCount
		{
			get { return WoodTextures.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			// Only the lower slabs of the six woods are placed directly.
			return metadata >= 0 && metadata < WoodTextures.Length;
		}

		protected override string[] BlockStepNames
		{
			get { return _blockStepNames; }
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (var i = 0; i < WoodTextures.Length; i++)
			{
				Textures[i] = atlasResources.GetBlockTextureRect(WoodTextures[i]);
				// Side textures are halved vertically to fit the half-height slab.
				SideTextures[i] = EnhancedMath.Scale(Textures[i], 1, 0.5f);
			}
		}

		public override void UpdateLocalization()
		{
			for (var i = 0; i < BlockStepTypes.Length; i++)
			{
				_blockStepNames[i] = LangResources.Get(BlockStepTypes[i], "Blocks");
			}
		}
	}
}
