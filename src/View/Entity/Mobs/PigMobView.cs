/*
 * Pig view that selects "Pig" skin textures; the base Initialize clamps the entity color into
 * indices 0–2 to choose one.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity.Mobs
{
    public class PigMobView : BreedableMobEntityView, IPigMobView
    {
        public PigMobView([Resource("Prefabs/Entity/Pig", Name = "Pig", ScenePath = "Entities/Mobs")] TestableGameObject obj, IPigMob pigMapEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources) 
            : base(obj, pigMapEntity, eventService, toolsService, atlasResources)
        {
        }
        
        protected override string TextureName
        {
            get { return "Pig"; }
        }

        protected override int MaxSkinIndex
        {
            // A nonzero value enables skin swapping in the base Initialize; color 4 gives skin 2.
            get { return 2; }
        }
    }
}
