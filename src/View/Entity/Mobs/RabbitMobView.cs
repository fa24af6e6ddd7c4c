/*
 * Rabbit view that selects "Rabbit" skin textures; the base Initialize clamps the entity color
 * into indices 0–5 to pick one.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity.Mobs
{
    public class RabbitMobView : BreedableMobEntityView, IRabbitMobView
    {
        public RabbitMobView([Resource("Prefabs/Entity/Rabbit", Name = "Rabbit", ScenePath = "Entities/Mobs")] TestableGameObject obj, IRabbitMob rabbitMapEntity, IUnityEventService unityEventService, IToolsService toolsService, IAtlasResources atlasResources) 
            : base(obj, rabbitMapEntity, unityEventService, toolsService, atlasResources)
        {
        }
        
        protected override string TextureName
        {
            get { return "Rabbit"; }
        }

        protected override int MaxSkinIndex
        {
            // With 5 as the limit, color 9 gives skin 5 and negative colors give skin 0.
            get { return 5; }
        }
    }
}
