/*
 * Iron golem view that forwards the model's Hit animation event to its own public Hit event as a
 * one-shot. Subscribers are dropped after each dispatch, so they must subscribe again for every
 * hit they want to hear. Hiding and showing toggles only the renderer's game object, leaving the
 * model container and the shadow projector as they are.
 */
using System;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Entity
{
    public class IronGolemMobView : MobEntityHierarchyView, IIronGolemMobView
    {
        public event Action Hit;

        [Specify("Model")]
        private AnimationEventHandler _animationEventHandler;

        public IronGolemMobView([Resource("Prefabs/Entity/IronGolem", Name = "IronGolem", ScenePath = "Entities/Mobs")] TestableGameObject obj, IIronGolemMob ironGolemMapEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, ironGolemMapEntity, eventService, toolsService, atlasResources)
        {
            _animationEventHandler.Hit += AnimationEventHandlerHit;
        }

        private void AnimationEventHandlerHit()
        {
            if (Hit != null)
            {
                Hit();
            }

            // Clearing the event after dispatch makes every subscription fire at most once.
            Hit = null;
        }

        protected override void EnableRenderer(bool state)
        {
            // Unlike the base version, this does not switch the container or the ShadowProjector.
            ModelRenderer.gameObject.SetActive(state);
        }
    }
}
