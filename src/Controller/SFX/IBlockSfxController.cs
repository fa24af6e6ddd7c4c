/*
 * Block effects: dig start takes a world ray, crash particles take position, block, metadata and
 * light colour, and item effects take the current stack and a position.
 */
using Planet.Model.Map.Block;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.SFX
{
    public interface IBlockSfxController : IReleasable
    {
        void DigStart(Ray worldRay);
        void DigStop();
        void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, Color particlesLight);
        void ItemOnHitTargetBlock(Vector3 eyePosition, float interactionDistance);
        void DisplayItemUsageEffect(Model.Map.Item.ItemStack currentItem, Vector3 position);
        void UpdateMaterial(Material material);
    }
}
