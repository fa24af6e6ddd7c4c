/*
 * Growing stem plant, built on FlowerBlock, whose metadata 0..7 is its growth stage. The stage
 * selects both a box size from _size and a stem_0..stem_7 texture. Once fully grown, GetState
 * reports which horizontal neighbour holds the fruit block whose id was passed to the constructor.
 * Placement requires the top side of a block with id 60.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class StemBlock : FlowerBlock
	{
		private readonly byte _fruitId;
		/// <summary>
		/// Width and depth stay at 0.3 while height grows from 0.15 at stage 0 to 0.98 at stage 7.
		/// </summary>
		private readonly Vector3[] _size = new Vector3[]{
			new Vector3(0.3f, 0.15f, 0.3f),
			new Vector3(0.3f, 0.2f, 0.3f),
			new Vector3(0.3f, 0.4f, 0.3f),
			new Vector3(0.3f, 0.5f, 0.3f),
			new Vector3(0.3f, 0.7f, 0.3f),
			new Vector3(0.3f, 0.88f, 0.3f),
			new Vector3(0.3f, 0.9f, 0.3f),
			new Vector3(0.3f, 0.98f, 0.3f),
		};
		private readonly Rect[] _textures = new Rect[8];
		private Rect _sideTexture;

		public StemBlock(byte id, byte fruitId) : base(id)
		{
			_fruitId = fruitId;
			IsTransparent = true;
		}

		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateStemBuilder();
		}

		private Vector3[] Size { get { return _size; } }

		/// <summary>
		/// Metadata indexes _size directly, so anything above 7 is out of range. IsValidMetadata
		/// rejects it.
		/// </summary>
		public override Vector3 GetSize(byte metaData)
		{
			return Size[metaData];
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata <= 7;
		}

		/// <summary>
		/// Returns -1 before stage 7. At stage 7 it tests x+1 (0), x-1 (2), z+1 (1) and z-1 (3) in
		/// that order, and the first match wins. Fruit on both x+1 and x-1 gives 0, and no fruit
		/// gives -1.
		/// </summary>
		public int GetState(IMap map, int x, int y, int z)
		{
			byte metadata = map.GetBlockData(x, y, z).Metadata;
			if (metadata < 7)
			{
				return -1;
			}
			if (map.GetBlockData(x + 1, y, z).Id == _fruitId)
			{
				return 0;
			}
			if (map.GetBlockData(x - 1, y, z).Id == _fruitId)
			{
				return 2;
			}
			if (map.GetBlockData(x, y, z + 1).Id == _fruitId)
			{
				return 1;
			}
			return ((map.GetBlockData(x, y, z - 1).Id != _fruitId) ? -1 : 3);
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			Block block = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
			return base.CanBePlaced(map, side, hitPosition) && side == CardinalDirections.Top && block != null && block.Id == 60;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int i = 0; i < _textures.Length; i++)
			{
				// Texture names run stem_0 to stem_7, matching the eight growth stages.
				_textures[i] = atlasResources.GetBlockTextureRect("stem_" + i);
			}
			_sideTexture = atlasResources.GetBlockTextureRect("stem_side");
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (face)
			{
				// The top face uses stem_side, and every other face indexes _textures by metadata,
				// so metadata must stay within 0..7 here too.
				case CubeFace.Top:
					return _sideTexture;
				default:
					return _textures[metaData];
			}
		}
	}
}
