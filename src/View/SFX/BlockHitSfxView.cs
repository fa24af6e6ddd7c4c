/*
 * Emits small hit particles where a tool strikes a block, using a texture offset and colour
 * supplied by the caller, with the object turned towards lookAt. DigStop stops the system;
 * UpdateMaterial swaps the material and Release destroys the object.
 */
using System.Collections.Generic;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.SFX
{
    public class BlockHitSfxView : TestableComponent, IBlockHitSfxView
    {
        /// <summary>
        /// Each particle samples 1/80 of the texture per axis, smaller than the crash particles.
        /// </summary>
        private const float SmallParticle = 1.0f / 80.0f;

        [Specify]
        private readonly ParticleSystem _particleSystem;

        [Specify]
        private readonly Renderer _renderer;

        public BlockHitSfxView([Resource("Prefabs/Map/BlockHit")] TestableGameObject obj) : base(obj) {}

        public void DigStop()
        {
            _particleSystem.Stop();
        }

        public void ItemOnHitTargetBlock(Vector3 position, Vector3 lookAt, Vector2 textureOffset, Color color)
        {
            _renderer.material.mainTextureOffset = textureOffset;
            _renderer.material.mainTextureScale = new Vector2(SmallParticle, SmallParticle);
            
            // LookAt runs before the move, so the facing is computed from the object's previous
            // position.
            Obj.Transform.LookAt(lookAt);
            Obj.Transform.Position = position;

            var particlesSettings = _particleSystem.main;
            particlesSettings.startColor = color;
            // No Clear here: the three new particles add to any still alive from earlier hits.
            _particleSystem.Emit(3);
        }

        public void UpdateMaterial(Material material)
        {
            _renderer.material = material;
        }

        public IList<IReleasable> Release()
        {
            this.Obj.Destroy();
            return null;
        }
    }
}
