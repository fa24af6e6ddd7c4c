/*
 * Concrete mob view that binds each abstract scene part of MobEntityView to a fixed child path of
 * the prefab. Subclasses only pass in their prefab and model. Several fields share a path, such as
 * Model, Model/mob or SFX/BlobShadowProjector, because each fetches a different component kind
 * from that same node. Inventory updates are ignored here.
 */
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Planet.Tools;
using protocol;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Entity
{
    public class MobEntityHierarchyView : MobEntityView
    {
        /// <summary>
        /// The Model node supplies four bindings: the animation event handler, the Animator, the
        /// container game object and its Transform.
        /// </summary>
        [Specify("Model")]
        private AnimationEventHandler _animationEventHandler;

        [Specify("Model")]
        private Animator _animator;

        [Specify("SFX/FireParticle")]
        private GameObject _burningParticle;

        [Specify("SFX/ExplosionParticle")]
        private ParticleSystem _explosionParticle;

        [Specify("SFX/BlobShadowProjector")]
        private GameObject _blobShadowProjector;

        [Specify("Model")]
        private GameObject _modelContainerGO;

        /// <summary>
        /// The skinned renderer and the visibility checker both come from Model/mob; the base class
        /// swaps this renderer's shader, texture and color.
        /// </summary>
        [Specify("Model/mob")]
        private SkinnedMeshRenderer _modelRenderer;

        [Specify("Model")]
        private Transform _modelTransform;

        [Specify("SFX/StatusEffect")]
        private ParticleSystem _statusEffect;

        [Specify("Model/mob")]
        private VisibilityChecker _visibilityChecker;

        /// <summary>
        /// This is the same node as _blobShadowProjector, taken here as its Projector component,
        /// which EnableRenderer switches on and off.
        /// </summary>
        [Specify("SFX/BlobShadowProjector")]
        private Projector _shadowProjector;

        public MobEntityHierarchyView(TestableGameObject obj, IMobEntity modelEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, modelEntity, eventService, toolsService, atlasResources)
        {
        }

        protected override AnimationEventHandler AnimationEventHandler
        {
            get { return _animationEventHandler; }
        }

        protected override Animator Animator
        {
            get { return _animator; }
        }

        protected override GameObject BurningParticle
        {
            get { return _burningParticle; }
        }

        protected override ParticleSystem ExplosionParticle
        {
            get { return _explosionParticle; }
        }

        protected override GameObject BlobShadowProjector
        {
            get { return _blobShadowProjector; }
        }

        protected override GameObject ModelContainerGO
        {
            get { return _modelContainerGO; }
        }

        protected override Projector ShadowProjector
        {
            get { return _shadowProjector; }
        }

        public override SkinnedMeshRenderer ModelRenderer
        {
            get { return _modelRenderer; }
        }

        protected override Transform ModelTransform
        {
            get { return _modelTransform; }
        }

        protected override ParticleSystem StatusEffect
        {
            get { return _statusEffect; }
        }

        protected override VisibilityChecker VisibilityChecker
        {
            get { return _visibilityChecker; }
        }

        /// <summary>
        /// Empty on purpose for these mobs, so inventory lists in entity updates have no visual
        /// effect.
        /// </summary>
        protected override void UpdateInventory(List<pItemStack> items)
        {
        }
    }
}
