/*
 * Grass-material block showing its top texture on the top face and the side texture on every other
 * face, bottom included; textures come from RegisterTexture.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MyceliumBlock : Block
	{
		private Rect _textureTop;
		private Rect _textureSide;

		public MyceliumBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Grass)
		{
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textureTop = atlasResources.GetBlockTextureRect("mycelium_top");
			_textureSide = atlasResources.GetBlockTextureRect("mycelium_side");
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return face == CubeFace.Top ? _textureTop : _textureSide;
		}
	}
}
