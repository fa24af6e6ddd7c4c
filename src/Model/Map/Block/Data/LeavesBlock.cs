/*
 * Leaves block with four wood variants chosen by the low two bits of metadata. The same two bits
 * index both the texture table filled by RegisterTexture and the localized names filled by
 * UpdateLocalization, so both must run before GetFace or GetName return usable values.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LeavesBlock : LeavesBaseBlock
	{
		/// <summary>
		/// Localization keys in variant order; index i here matches texture slot i and name slot i.
		/// </summary>
		private static readonly string[] LeavesTypes =
		{
			LangResources.Blocks.OakLeaves,
			LangResources.Blocks.SpruceLeaves,
			LangResources.Blocks.BirchLeaves,
			LangResources.Blocks.JungleLeaves
		};

		/// <summary>
		/// Shared by all instances and filled by UpdateLocalization; entries stay null until it
		/// runs.
		/// </summary>
		private static readonly string[] LeavesNames = new string[LeavesTypes.Length];

		private readonly Rect[] _textures = new Rect[4];

		public LeavesBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Leaves)
		{
			LightOpacity = 1;
			IsSolid = false;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// Bits above the low two are ignored, so for example metadata 6 selects variant 2.
			int leafType = metaData & 3;

			return _textures.Length > leafType ? _textures[leafType] : _textures[0];
		}

		public override int SubBlocksCount
		{
			get { return LeavesTypes.Length; }
		}

		#region ILocalizationId implementation

		public override bool IsValidMetadata(short metadata)
		{
			// Accepts 0 to 3 as placeable variants.
			return metadata < SubBlocksCount;
		}

		public override string GetName(byte metaData = 0)
		{
			int leafType = metaData & 3;

			return LeavesTypes.Length > leafType ? LeavesNames[leafType] : LeavesNames[0];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textures[0] = atlasResources.GetBlockTextureRect("leaves");
			_textures[1] = atlasResources.GetBlockTextureRect("leaves_spruce");
			_textures[2] = atlasResources.GetBlockTextureRect("leaves_birch");
			_textures[3] = atlasResources.GetBlockTextureRect("leaves_jungle");
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < LeavesTypes.Length; i++)
			{
				LeavesNames[i] = LangResources.Get(LeavesTypes[i], "Blocks");
			}
		}

		#endregion
	}
}
