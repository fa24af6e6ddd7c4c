using UnityEngine;
using Uniject;
using Uniject.Impl;

using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;

using protocol;

namespace Planet.View.Entity
{
    /// <summary>
    /// Thrown item drawn with the shared throwable prefab: a flat model skinned with the item's
    /// texture from the item atlas, and a particle burst when it lands.
    /// </summary>
    public abstract class ThrowableEntityView : ProjectileEntityView, IThrowableEntityView
    {
        [Specify("Model")]
        private MeshRenderer _modelRenderer = null;
        [Specify("Particles")]
        private ParticleSystem _particle = null;

        private readonly IAtlasResources _atlasResources;

        protected ThrowableEntityView(TestableGameObject obj, IMapEntity modelEntity, IUnityEventService eventService,
            IAtlasResources atlasResources, IToolsService toolsService)
            : base(obj, modelEntity, eventService, toolsService)
        {
            _atlasResources = atlasResources;
        }

        /// <summary>
        /// Name of the item's texture, as the item registers it.
        /// </summary>
        protected abstract string TextureName { get; }

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);

            // The shared atlas material is assigned first; reading .material then makes a copy, so
            // the offset and scale touch only this entity.
            Rect rect = _atlasResources.GetBlockTextureRect(TextureName);
            _modelRenderer.sharedMaterial = _atlasResources.ItemAtlas.Material;
            _modelRenderer.material.mainTextureOffset = new Vector2(rect.xMin, rect.yMin);
            _modelRenderer.material.mainTextureScale = new Vector2(rect.width, rect.height);
            _modelRenderer.gameObject.SetActive(true);
        }

        public override void SetColor(Color color)
        {
            _modelRenderer.material.color = color;
        }

        /// <summary>
        /// The item breaks: the model is hidden and the burst plays where it landed.
        /// </summary>
        public void PlayParticle()
        {
            _modelRenderer.gameObject.SetActive(false);
            _particle.Play();
        }

        /// <summary>
        /// The burst's lifetime in milliseconds, so the view is removed once it has played.
        /// </summary>
        public int GetDelayTimeToRemove()
        {
            return (int)(_particle.main.startLifetimeMultiplier * 1000);
        }
    }
}
