/*
 * Plays a burst of crash particles at a block's position, textured with the block's crash face and
 * tinted by its crash colour times the given light. Stub blocks produce nothing; UpdateMaterial
 * swaps the renderer's material and Release destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using Planet.Model.Map.Block;

namespace Planet.View.SFX
{
    public class BlockCrashSfxView : TestableComponent, IBlockCrashSfxView
    {
        /// <summary>
        /// Fraction of the texture sampled on each axis, so each particle shows a small patch of
        /// the block face.
        /// </summary>
        private const float LargeParticle = 0.0225f;

        [Specify]
        private readonly ParticleSystem _particleSystem;

        [Specify]
        private readonly Renderer _renderer;

        public BlockCrashSfxView([Resource("Prefabs/Map/BlockCrash")]TestableGameObject obj) : base(obj) {}

        public void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, Color particlesLight)
        {
            if (targetBlock.IsStub)
            {
                return;
            }

            // Offset and scale are set on the renderer's own material instance, so every particle
            // in the burst shares this face.
            _renderer.material.mainTextureOffset = targetBlock.GetCrashParticleFace(metaData);
            _renderer.material.mainTextureScale = new Vector2(LargeParticle, LargeParticle);

            var particlesSettings = _particleSystem.main;
            var color = targetBlock.GetCrashParticleColor(metaData);
            particlesSettings.startColor = color * particlesLight;
            // Clearing first drops any particles still alive from the previous crash before the
            // object moves, then seven new ones are emitted.
            _particleSystem.Clear();
            Obj.Transform.Position = pos;
            _particleSystem.Emit(7);
        }

        public void UpdateMaterial(Material material)
        {
            _renderer.material = material;
        }

        public IList<IReleasable> Release()
        {
            Obj.Destroy();
            return null;
        }
    }
}
