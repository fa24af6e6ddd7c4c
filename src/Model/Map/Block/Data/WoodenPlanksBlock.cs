/*
 * A planks block whose metadata selects a wood by indexing parallel name and texture arrays.
 * RegisterTexture and UpdateLocalization fill those arrays, and they have to run before GetFace
 * and GetName return real values. Until then the arrays hold default rects and null names.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	/// <summary>
	/// Planks of the six woods; metadata is the wood and indexes names and textures alike.
	/// </summary>
	public class WoodenPlanksBlock : Block
	{
		private static readonly string[] BlockTypes =
		{
			LangResources.Blocks.WoodOakPlanks,
			LangResources.Blocks.WoodSprucePlanks,
			LangResources.Blocks.WoodBirchPlanks,
			LangResources.Blocks.WoodJunglePlanks,
			LangResources.Blocks.WoodAcaciaPlanks,
			LangResources.Blocks.WoodDarkOakPlanks
		};

		/// <summary>
		/// Static, so every planks instance shares these names, and UpdateLocalization on any
		/// instance rewrites them for all.
		/// </summary>
		private static readonly string[] BlockNames = new string[BlockTypes.Length];

		/// <summary>
		/// Same order and length as BlockTypes; entries 4 and 5 both use the "missing_block"
		/// texture.
		/// </summary>
		private static readonly string[] BlockTexturesName =
		{
			"wood",
			"wood_spruce",
			"wood_birch",
			"wood_jungle",
			"missing_block",
			"missing_block"
		};

		private readonly Rect[] _textures = new Rect[BlockTexturesName.Length];

		public WoodenPlanksBlock(byte id) : base(id, BlockMaterial.Wood)
		{
		}

		public override int SubBlocksCount
		{
			get { return BlockTypes.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			// Accepts metadata 0 to 5 only.
			return metadata >= 0 && metadata < SubBlocksCount;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// Metadata past the table, such as 9, falls back to index 0, the oak texture; the
			// direction argument is ignored.
			return _textures.Length > metaData ? _textures[metaData] : _textures[0];
		}

		public override string GetName(byte metaData = 0)
		{
			// Unknown metadata shows the oak planks name.
			return BlockNames.Length > metaData ? BlockNames[metaData] : BlockNames[0];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (var i = 0; i < BlockTexturesName.Length; i++)
			{
				_textures[i] = atlasResources.GetBlockTextureRect(BlockTexturesName[i]);
			}
		}

		public override void UpdateLocalization()
		{
			for (var i = 0; i < BlockTypes.Length; i++)
			{
				BlockNames[i] = LangResources.Get(BlockTypes[i], "Blocks");
			}
		}
	}
}
