/*
 * Describes a dirt-material path block. It draws grass_path_top on the Top face, dirt on the
 * Bottom face and grass_path on the remaining faces. RegisterTexture must fill these rects before
 * GetFace returns them.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class GrassPathBlock : Block
	{
		private Rect _grassTop;
		private Rect _grassSide;
		private Rect _grassBottom;

		public GrassPathBlock(byte id)
			: base(id, BlockMaterial.Dirt)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (face)
			{
				case CubeFace.Top:
					return _grassTop;
				case CubeFace.Bottom:
					return _grassBottom;
				default:
					return _grassSide;
			}
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_grassBottom = atlasResources.GetBlockTextureRect("dirt");
			_grassSide = atlasResources.GetBlockTextureRect("grass_path");
			_grassTop = atlasResources.GetBlockTextureRect("grass_path_top");
		}
	}
}
