/*
 * TNT block with distinct top, bottom and side textures, looked up once by RegisterTexture.
 * GetFace chooses among them by face alone and ignores metadata and direction.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class TNTBlock : Block
	{
		private Rect _textureTop;
		private Rect _textureBottom;
		private Rect _textureSide;

		public TNTBlock(byte id) : base(id, BlockMaterial.TNT)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
			byte metaData = 0)
		{
			return face == CubeFace.Top ? _textureTop : face == CubeFace.Bottom ? _textureBottom : _textureSide;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textureTop = atlasResources.GetBlockTextureRect("tnt_top");
			_textureSide = atlasResources.GetBlockTextureRect("tnt_side");
			_textureBottom = atlasResources.GetBlockTextureRect("tnt_bottom");
		}
	}
}
