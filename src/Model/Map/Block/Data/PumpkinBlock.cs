/*
 * Directional gourd-material block with a front, top and side texture; the constructor flag
 * chooses which front texture is used.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class PumpkinBlock : DirectionalBlock
	{
		private readonly bool _blockType;
		private Rect _pumpkinFace;
		private Rect _pumpkinTop;
		private Rect _pumpkinSide;

		public PumpkinBlock(byte id, bool blockType)
			: base(id, Model.Map.Block.Material.BlockMaterial.Gourd)
		{
			// True selects the pumpkin_jack front texture and false selects pumpkin_face.
			_blockType = blockType;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// The face is first mapped through the facing, so Front means the front after
			// rotation; then Top gets the top texture and every other face, bottom included, gets
			// the side texture.
			face = TransformFace(face, dir);

			return face == CubeFace.Front ? _pumpkinFace : face == CubeFace.Top ? _pumpkinTop : _pumpkinSide;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_pumpkinFace = atlasResources.GetBlockTextureRect(_blockType ? "pumpkin_jack" : "pumpkin_face");
			_pumpkinTop = atlasResources.GetBlockTextureRect("pumpkin_top");
			_pumpkinSide = atlasResources.GetBlockTextureRect("pumpkin_side");
		}
	}
}
