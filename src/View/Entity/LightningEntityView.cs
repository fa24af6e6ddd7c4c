/*
 * View for a lightning strike. After base initialization it configures and plays a particle system
 * from the server's ttl and strike count. It reports how long to wait before removal, based on the
 * particle lifetime, and ignores color changes.
 */
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

using UnityEngine;

using Planet.Model.Entity;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    public class LightningEntityView : MapEntityView, ILightningEntityView
    {
        [Specify("Lightning")]
        private readonly ParticleSystem _lightningParticleSystem;

        [Specify("Lightning")]
        private readonly Renderer _lightningRenderer;


        public LightningEntityView
            (
                [Resource("Prefabs/Entity/Lightning", ScenePath = "Entities/LightningEntities")] TestableGameObject obj,
                ILightningEntity lightningEntity,
                IUnityEventService eventService,
                IToolsService toolsService
            )
            : base(obj, lightningEntity, eventService, toolsService)
        { }

        public override void Initialize(long id, protocol.pMapPosition mapPosition, protocol.pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);
            GenerateLightning(mapEntity.lightning.ttl, mapEntity.lightning.strikes_count);
        }

        public override void SetColor(Color color)
        {
        }

        /// <summary>
        /// Milliseconds derived from the lifetime multiplier set in GenerateLightning; for example,
        /// ttl 30 gives a multiplier of 1.5 and so 1500.
        /// </summary>
        public int GetDelayTimeToRemove()
        {
            return (int)(_lightningParticleSystem.main.startLifetimeMultiplier * 1000);
        }

        private void GenerateLightning(int ttl, int strikesCount)
        {
            // The parity of ttl picks the texture half: an odd ttl shifts the offset to x 0.5, an
            // even one keeps 0.
            int isVNormal = ttl % 2;

            ParticleSystem.TextureSheetAnimationModule scanModule = _lightningParticleSystem.textureSheetAnimation;
            float startLifetime = ttl / 20f;
            ParticleSystem.MainModule mainModule = _lightningParticleSystem.main;

            // Each strike gets its own vertical tile, and the texture's y scale grows by 0.25 per
            // strike; for example, 2 strikes give 2 tiles and a scale of 0.5.
            scanModule.numTilesY = strikesCount;
            _lightningRenderer.material.mainTextureOffset = new Vector2(isVNormal * 0.5f, 0);
            _lightningRenderer.material.mainTextureScale = new Vector2(_lightningRenderer.material.mainTextureScale.x, strikesCount * 0.25f);
            // ttl is divided by 20, so ttl 30 yields a lifetime multiplier of 1.5.
            mainModule.startLifetimeMultiplier = startLifetime;

            _lightningParticleSystem.Play();
        }
    }
}
