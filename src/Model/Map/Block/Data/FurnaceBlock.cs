/*
 * Describes a stone furnace block that acts as a container, can be opened and faces a direction.
 * An active flag fixed in the constructor chooses the lit or unlit front texture and whether
 * particles appear. RegisterTexture fills the three rects that GetFace returns after rotating the
 * requested face by the block's direction. GetParticleProperty reads the block's metadata from the
 * map to place a furnace particle just beyond one side.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class FurnaceBlock : DirectionalBlock
	{
		private readonly bool _isActive;
		private Rect _furnaceSide;
		private Rect _furnaceFront;
		private Rect _furnaceTop;

		public FurnaceBlock(byte id, bool isActive)
			: base(id, BlockMaterial.Stone)
		{
			_isActive = isActive;
			BlockContainer = true;
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// Placement is refused when the clicked block is itself a furnace or the hit side is
			// the bottom, even if the base allows it.
			bool isNotBlock = !(map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z) is FurnaceBlock);
			return base.CanBePlaced(map, side, hitPosition) && side != CardinalDirections.Bottom && isNotBlock;
		}

		public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
		{
			if (!_isActive)
			{
				return null;
			}

			var position = new Vector3();
			var dir = 0;
			byte metaData = map.GetBlockData(pos.X, pos.Y, pos.Z).Metadata;
			float x = pos.X;
			float y = pos.Y - 0.16f;
			float z = pos.Z;
			// Metadata 2 to 5 choose the side. For example, metadata 4 at (10, 64, 3) gives (9.45,
			// 63.84, 3) with dir 90.
			switch (metaData)
			{
				case 0x4:
					position.Set(x - 0.55f, y, z);
					dir = 90;
					break;
				case 0x5:
					position.Set(x + 0.55f, y, z);
					dir = 90;
					break;
				case 0x2:
					position.Set(x, y, z + 0.55f);
					break;
				case 0x3:
					position.Set(x, y, z - 0.55f);
					break;
			}
			return new ParticleProperty(position, dir, ParticleType.Furnace);
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			face = TransformFace(face, dir);
			return face == CubeFace.Front ? _furnaceFront : face == CubeFace.Top ? _furnaceTop : _furnaceSide;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_furnaceSide = atlasResources.GetBlockTextureRect("furnace_side");
			_furnaceFront = atlasResources.GetBlockTextureRect(_isActive ? "furnace_front_active" : "furnace_front");
			_furnaceTop = atlasResources.GetBlockTextureRect("furnace_top");
		}

		public override bool CanBeOpen
		{
			get
			{
				return true;
			}
		}
	}
}
