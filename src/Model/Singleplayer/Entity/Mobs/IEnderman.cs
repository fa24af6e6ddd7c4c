/*
 * Aggressive mob that may hold a block, null when its hand is empty. It checks which blocks it can
 * carry, has a water-damage component, and teleports randomly, to a point or to an entity.
 */
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface IEnderman : IAggresiveMob
    {
        bool IsBlockCarriable(BlockData blockData);
        BlockData? BlockInHand { get; set; }
        ISingleplayerWaterDamage SingleplayerWaterDamage { get; }

        void TeleportRandomly();
        void TeleportTo(Vector3 position);
        void TeleportToEntity(ILivingEntity entity);
    }
}
