/*
 * Describes bars drawn as a cross pane, with transparent faces and textures and no light blocking.
 * RegisterTexture cuts three rects from one atlas texture: full, half width and a thin strip.
 * GetTexture chooses among them for each face from the neighbor connections. GetFace gives the
 * full rect to Front and Back and the strip to the other faces.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class IronBars : CrossPaneBlock
	{
		private Rect _texture;
		private Rect _halfTexture;
		private Rect _slimTexture;

		public IronBars(byte id, BlockMaterial material)
			: base(id, material)
		{
			IsTransparent = IsTransparentTexture = true;
			LightOpacity = 0;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_texture = atlasResources.GetBlockTextureRect(TextureName);
			_halfTexture = atlasResources.GetBlockTextureRect(TextureName).Scale(0.5f, 1f);
			_slimTexture = atlasResources.GetBlockTextureRect(TextureName).Scale(ThicknessBlock, 1f).Translate(14f, 0f);
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (face)
			{
				case CubeFace.Front:
				case CubeFace.Back:
					return _texture;
				default:
					return _slimTexture;
			}
		}

		public override Vector2 GetCrashParticleFace(byte metaData = 0)
		{
			// NextDouble / 10 lies in [0, 0.1). After the adjust factor is subtracted, the offset
			// is clamped to [0, MaxParticleFaceOffset].
			var offset = MathU.Clamp((float)Rnd.NextDouble() / 10 - ParticleFaceAdjustFactor, 0.0f, MaxParticleFaceOffset);
			return new Vector2(GetPreviewFace(CubeFace.Front, metaData).x + offset,
				GetPreviewFace(CubeFace.Front, metaData).y + offset);
		}

		public override Rect GetTexture(CubeFace face, CrossPaneNeighbor neighbor)
		{
			if (@face != CubeFace.Front && @face != CubeFace.Back)
			{
				return _slimTexture;
			}

			// No neighbors or all four draw the full texture, and a single neighbor draws half.
			if (neighbor.NeighborsCount == 0 || neighbor.NeighborsCount == 4)
			{
				return _texture;
			}

			if (neighbor.NeighborsCount == 1)
			{
				return _halfTexture;
			}

			// A straight north–south run gives Front half and Back full, and an east–west run is
			// the reverse. For example, North = South = 1 on Front gives half.
			if (@face == CubeFace.Front && (neighbor.North + neighbor.South) == 2 ||
					@face == CubeFace.Back && (neighbor.West + neighbor.East) == 2)
			{
				return _halfTexture;
			}

			if (@face == CubeFace.Back && (neighbor.North + neighbor.South) == 2 ||
					@face == CubeFace.Front && (neighbor.West + neighbor.East) == 2)
			{
				return _texture;
			}

			if ((neighbor.North + neighbor.West) == 2 || (neighbor.West + neighbor.South) == 2
					|| (neighbor.South + neighbor.East) == 2 || (neighbor.East + neighbor.North) == 2)
			{
				return _halfTexture;
			}

			return _texture;
		}
	}
}
