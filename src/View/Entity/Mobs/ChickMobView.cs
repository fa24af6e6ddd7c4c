/*
 * The chicken view bound to the chick prefab and chick model entity; texture name and skin index
 * come from ChickenMobView.
 */
using Planet.Model.Entity;
using Uniject;
using Uniject.Impl;
using Planet.Service.Tools;
using Planet.Model.Atlas;

namespace Planet.View.Entity.Mobs
{
    public class ChickMobView : ChickenMobView, IChickMobView
    {
        public ChickMobView([Resource("Prefabs/Entity/Chick", Name = "Chick", ScenePath = "Entities/Mobs")] TestableGameObject obj, IChickMob chickMapEntity,
            IUnityEventService unityEventService, IToolsService toolsService, IAtlasResources atlasResources) : base(obj, chickMapEntity, unityEventService, toolsService, atlasResources)
        {
        }
    }
}
