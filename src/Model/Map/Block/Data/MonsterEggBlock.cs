/*
 * Stone-material block with six variants chosen directly by the metadata value. The variant
 * indexes parallel tables of localization keys, localized names and textures, each filled by its
 * own registration method.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MonsterEggBlock : Block
	{
		/// <summary>
		/// Values follow the index order of BlockTypes and _textures.
		/// </summary>
		public enum Metadata
		{
			StoneMonsterEgg = 0,
			CobblestoneMonsterEgg = 1,
			StoneBrickMonsterEgg = 2,
			MossyStoneBrickMonsterEgg = 3,
			CrackedStoneBrickMonsterEgg = 4,
			ChiseledStoneBrickMonsterEggr = 5
		}

		private static readonly string[] BlockTypes =
		{
			LangResources.Blocks.StoneMonsterEgg,
			LangResources.Blocks.CobblestoneMonsterEgg,
			LangResources.Blocks.StoneBrickMonsterEgg,
			LangResources.Blocks.MossyStoneBrickMonsterEgg,
			LangResources.Blocks.CrackedStoneBrickMonsterEgg,
			LangResources.Blocks.ChiseledStoneBrickMonsterEgg
		};

		private static readonly string[] BlockNames = new string[BlockTypes.Length];

		/// <summary>
		/// Slot order follows Metadata; for example, slot 2 holds the stone_brick texture.
		/// </summary>
		private readonly Rect[] _textures = new Rect[6];

		public MonsterEggBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Stone)
		{
		}

		public override int SubBlocksCount
		{
			get { return BlockTypes.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata < SubBlocksCount;
		}

		/// <summary>
		/// Metadata is used whole, without masking, and any value of 6 or more falls back to
		/// variant 0.
		/// </summary>
		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return _textures.Length > metaData ? _textures[metaData] : _textures[0];
		}

		public override string GetName(byte metaData = 0)
		{
			// Same fallback as GetFace; names stay null until UpdateLocalization runs.
			return BlockTypes.Length > metaData ? BlockNames[metaData] : BlockNames[0];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textures[0] = atlasResources.GetBlockTextureRect("stone");
			_textures[1] = atlasResources.GetBlockTextureRect("cobble");
			_textures[2] = atlasResources.GetBlockTextureRect("stone_brick");
			_textures[3] = atlasResources.GetBlockTextureRect("mossystone_brick");
			_textures[4] = atlasResources.GetBlockTextureRect("crackedstone_brick");
			_textures[5] = atlasResources.GetBlockTextureRect("chiseledstone_brick");
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < BlockTypes.Length; i++)
			{
				BlockNames[i] = LangResources.Get(BlockTypes[i], "Blocks");
			}
		}
	}
}
