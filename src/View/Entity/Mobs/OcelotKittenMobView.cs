/*
 * Ocelot kitten view that reuses the ocelot view unchanged, binding only the OcelotKitten prefab
 * and kitten model; skins and jumping are inherited.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity.Mobs
{
    public class OcelotKittenMobView : OcelotMobView, IOcelotKittenMobView
    {
        public OcelotKittenMobView([Resource("Prefabs/Entity/OcelotKitten", Name = "OcelotKitten", ScenePath = "Entities/Mobs")] TestableGameObject obj, IOcelotKittenMob ocelot, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, ocelot, eventService, toolsService, atlasResources)
        {
        }
    }
}
