/*
 * Shows one eating particle per call, textured with a rectangle from the eating particles atlas
 * and tinted by the given light. The particle system sits at a fixed offset in front of the view,
 * and Release destroys the object.
 */
using System.Collections.Generic;
using Planet.Model.Atlas;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.SFX
{
    public class EatingSfxView : TestableComponent, IEatingSfxView
    {
        [Specify]
        private readonly ParticleSystem _particleSystem;

        [Specify]
        private readonly Renderer _renderer;

        public EatingSfxView([Resource("Prefabs/Particles/EatParticle", ScenePath = "UI Root/ItemGO")]
            TestableGameObject obj, 
            IAtlasResources atlasResources) : base(obj)
        {
            // Fixed local offset under the item object, set once at construction.
            _particleSystem.gameObject.transform.localPosition = new Vector3(0.3f, -0.3f, 1.5f);
            _renderer.material = atlasResources.EatingParticlesAtlas.Material;
        }

        public void ShowEatenParticles(Rect textureRect, Color particlesLight)
        {
            // Insets the sampled area so edge pixels of neighbouring atlas entries are not shown.
            // Example: rect (0.25, 0.5, 0.125, 0.125) gives offset (0.26, 0.51) and scale (0.095,
            // 0.095).
            _renderer.material.mainTextureOffset = new Vector2(textureRect.xMin + 0.01f, textureRect.yMin + 0.01f);
            _renderer.material.mainTextureScale = new Vector2(textureRect.width - 0.03f, textureRect.height - 0.03f);
            _particleSystem.startColor = particlesLight;
            _particleSystem.Emit(1);
        }

        public IList<IReleasable> Release()
        {
            Obj.Destroy();
            return null;
        }
    }
}
