/*
 * Lamb view that reuses the sheep view unchanged, binding only the Lamb prefab and the lamb model
 * type; all behaviour comes from SheepMobView.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity.Mobs
{
    public class LambMobView : SheepMobView, ILambMobView
    {
        public LambMobView([Resource("Prefabs/Entity/Lamb", Name = "Lamb", ScenePath = "Entities/Mobs")] TestableGameObject obj, ILambMob modelEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, modelEntity, eventService, toolsService, atlasResources)
        {
        }
    }
}
