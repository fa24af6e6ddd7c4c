/*
 * Piglet view that reuses the pig view unchanged, binding only the Piglet prefab and model type;
 * it keeps the pig's "Pig" skins and 0–2 index range.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity.Mobs
{
    public class PigletMobView : PigMobView, IPigletMobView
    {
        public PigletMobView([Resource("Prefabs/Entity/Piglet", Name = "Piglet", ScenePath = "Entities/Mobs")] TestableGameObject obj, IPigletMob pigletMapEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources) 
            : base(obj, pigletMapEntity, eventService, toolsService, atlasResources)
        {
        }
    }
}
