/*
 * Melon block that shows the top texture only on the top face and the side texture on the other
 * five, bottom included; RegisterTexture must run first.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MelonBlock : Block
	{
		private Rect _melonSide;
		private Rect _melonTop;

		public MelonBlock(byte id)
			: base(id, Model.Map.Block.Material.BlockMaterial.Gourd)
		{
		}

		public override void RegisterTexture(Atlas.IAtlasResources atlasResources)
		{
			_melonSide = atlasResources.GetBlockTextureRect("melon_side");
			_melonTop = atlasResources.GetBlockTextureRect("melon_top");
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return face == CubeFace.Top ? _melonTop : _melonSide;
		}
	}
}
