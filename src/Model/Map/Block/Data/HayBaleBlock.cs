/*
 * Describes a grass-material bale laid along an axis. Metadata 0, 1 or 2 gives the top texture to
 * the Top and Bottom, Right and Left, or Front and Back faces, and every other face gets the side
 * texture. GetMetadata derives the axis from the clicked direction, and a dedicated builder shapes
 * the mesh.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class HayBaleBlock : Block
	{
		private Rect _topTexture;
		private Rect _sideTexture;

		public HayBaleBlock(byte id)
			: base(id, BlockMaterial.Grass)
		{
		}

		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateHayBaleBlockBuilder();
			Vertices = Builder.BlockBuilder.Bounds2Vertices(DefaultSize);
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (face)
			{
				case CubeFace.Top:
				case CubeFace.Bottom:
					if (metaData == 0)
					{
						return _topTexture;
					}

					break;
				case CubeFace.Right:
				case CubeFace.Left:
					if (metaData == 1)
					{
						return _topTexture;
					}

					break;
				case CubeFace.Front:
				case CubeFace.Back:
					if (metaData == 2)
					{
						return _topTexture;
					}

					break;
			}

			return _sideTexture;
		}

		public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			var metadata = new BlockMetadata
			{
				DataLo = (byte)(2 - ((byte)direction >> 1))
			};
			return metadata;
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_topTexture = atlasResources.GetBlockTextureRect("hay_bale_top");
			_sideTexture = atlasResources.GetBlockTextureRect("hay_bale_side");
		}
	}
}
