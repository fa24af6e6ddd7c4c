/*
 * Chest that keeps all ChestBlock behaviour except for its own side, top and front textures and a
 * private-chest particle type.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Particles;

namespace Planet.Model.Map.Block.Data
{
	public class PrivateChestBlock : ChestBlock
	{
		public PrivateChestBlock(byte id) : base(id)
		{
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			TextureSide = atlasResources.GetBlockTextureRect("private_chest_side");
			TextureTop = atlasResources.GetBlockTextureRect("private_chest_top");
			TextureFront = atlasResources.GetBlockTextureRect("private_chest_front");
		}

		public override ParticleProperty GetParticleProperty(IMap map, Tools.Map.Vector3i pos)
		{
			// The particle is built at the given position with the private-chest type.
			return new ParticleProperty(pos, 0, ParticleType.PrivateChest);
		}
	}
}
