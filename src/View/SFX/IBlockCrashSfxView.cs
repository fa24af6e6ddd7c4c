/*
 * Releasable effect view. It shows crash particles at a position for a target block and metadata
 * byte, tinted by a light colour, and its material can be replaced.
 */
using Planet.Model.Map.Block;
using UnityEngine;
using Uniject.Interface;

namespace Planet.View.SFX
{
    public interface IBlockCrashSfxView : IReleasable
    {
        void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, Color particlesLight);
        void UpdateMaterial(Material material);
    }
}
