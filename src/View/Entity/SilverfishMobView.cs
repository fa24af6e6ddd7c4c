/*
 * Binds the silverfish prefab to the shared mob view hierarchy, adding nothing but a highest skin
 * index of 0.
 */
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Model.Entity;
using Planet.Model.Atlas;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    public class SilverfishMobView : MobEntityHierarchyView, ISilverfishMobView
    {

        public SilverfishMobView([Resource("Prefabs/Entity/Silverfish", Name = "Silverfish", ScenePath = "Entities/Mobs")] TestableGameObject obj,
                                  ISilverfishMob silverfishMapEntity,
                                  IUnityEventService eventService,
                                  IToolsService toolsService,
                                  IAtlasResources atlasResources)
            : base(obj, silverfishMapEntity, eventService, toolsService, atlasResources)
        {
        }

        /// <summary>
        /// Highest skin index for this mob; 0 leaves index 0 as the only one.
        /// </summary>
        protected override int MaxSkinIndex
        {
            get { return 0; }
        }
    }
}
