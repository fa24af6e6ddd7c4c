/*
 * Stone brick block with four variants, where metadata 0..3 indexes the localisation keys, texture
 * names and StoneBrickMetadata in the same order. RegisterTexture fills the per-instance rects,
 * UpdateLocalization fills the static name array, and GetFace and GetName fall back to variant 0
 * for metadata 4 and above.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class StoneBrickBlock : Block
	{
		/// <summary>
		/// This order must match BlockTexturesName and StoneBrickMetadata, since one metadata value
		/// indexes all three.
		/// </summary>
		private static readonly string[] BlockTypes = {
			LangResources.Blocks.StoneBrick,
			LangResources.Blocks.MossyStoneBrick,
			LangResources.Blocks.CrackedStoneBrick,
			LangResources.Blocks.ChiseledStoneBrick
		};

		private static readonly string[] BlockNames = new string[BlockTypes.Length];

		private static readonly string[] BlockTexturesName = {
			"stone_brick",
			"mossystone_brick",
			"crackedstone_brick",
			"chiseledstone_brick"
		};

		public enum StoneBrickMetadata
		{
			StoneBrick,
			MossyStoneBrick,
			CrackedStoneBrick,
			ChiseledStoneBrick
		}

		private readonly Rect[] _textures = new Rect[4];

		public StoneBrickBlock(byte id) : base(id, BlockMaterial.Stone)
		{
		}

		public override int SubBlocksCount
		{
			get { return BlockTypes.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			// With SubBlocksCount at 4, this accepts 0 to 3.
			return metadata < SubBlocksCount;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return _textures.Length > metaData ? _textures[metaData] : _textures[0];
		}

		public override string GetName(byte metaData = 0)
		{
			return BlockTypes.Length > metaData ? BlockNames[metaData] : BlockNames[0];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int index = 0; index < BlockTexturesName.Length; index++)
			{
				_textures[index] = atlasResources.GetBlockTextureRect(BlockTexturesName[index]);
			}
		}

		public override void UpdateLocalization()
		{
			for (int index = 0; index < BlockTypes.Length; index++)
			{
				BlockNames[index] = LangResources.Get(BlockTypes[index], "Blocks");
			}
		}
	}
}
