/*
 * Describes a transparent, non-cube block whose single face rect comes from SetFace rather than
 * the atlas. GetFace and the preview return that rect for any metadata and face, and the direction
 * is always North.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public abstract class GridBlock : Block
	{
		private Rect _face;

		protected GridBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			IsCube = false;
			IsTransparent = true;
		}

		public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
		{
			return GetFace(0);
		}

		public override CardinalDirections GetDirection(int direction)
		{
			return CardinalDirections.North;
		}

		public void SetFace(Rect face)
		{
			_face = face;
		}

		public virtual Rect GetFace(int metaData)
		{
			return _face;
		}
	}
}
