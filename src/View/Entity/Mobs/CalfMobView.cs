/*
 * Reuses the cow view's texture setup with the calf prefab and calf model entity, and makes
 * stopping the breeding particle do nothing.
 */
using Planet.Service.Tools;
using Planet.Model.Entity;
using protocol;
using Uniject;
using Uniject.Impl;
using Planet.Model.Atlas;

namespace Planet.View.Entity.Mobs
{
    public class CalfMobView : CowMobView, ICalfMobView
    {
        public CalfMobView([Resource("Prefabs/Entity/Calf", Name = "Calf", ScenePath = "Entities/Mobs")] TestableGameObject obj, ICalfMob cowMapEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources) : base(obj, cowMapEntity, eventService, toolsService, atlasResources)
        {
        }

        /// <summary>
        /// Empty override: a not-in-love update leaves the particle as it is.
        /// </summary>
        protected override void StopBreedingParticle()
        {
            // Calf not able to breed
        }
    }
}
