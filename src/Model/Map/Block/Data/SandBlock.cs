/*
 * Sand block with two variants chosen directly by the metadata value; texture names, localization
 * keys, names and textures are parallel arrays indexed the same way.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class SandBlock : Block
	{
		/// <summary>
		/// Order must match SandTypes, since RegisterTexture fills _textures by the same index.
		/// </summary>
		private static readonly string[] TextureNames = {"sand", "red_sand"};

		public enum SandMetadata
		{
			Sand = 0,
			RedSand = 1
		}

		private static readonly string[] SandTypes = new string[]
		{
			LangResources.Blocks.Sand,
			LangResources.Blocks.RedSand
		};

		private static readonly string[] SandNames = new string[SandTypes.Length];

		private readonly Rect[] _textures = new Rect[SandTypes.Length];

		public SandBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Sand)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// Metadata of 2 or more falls back to variant 0, as in GetName.
			return _textures.Length > metaData ? _textures[metaData] : _textures[0];
		}

		public override int SubBlocksCount
		{
			get { return SandTypes.Length; }
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata < SubBlocksCount;
		}

		public override string GetName(byte metaData = 0)
		{
			return SandTypes.Length > metaData ? SandNames[metaData] : SandNames[0];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int i = 0; i < TextureNames.Length; i++)
			{
				_textures[i] = atlasResources.GetBlockTextureRect(TextureNames[i]);
			}
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < SandTypes.Length; i++)
			{
				SandNames[i] = LangResources.Get(SandTypes[i], "Blocks");
			}
		}
	}
}
