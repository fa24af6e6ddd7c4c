/*
 * Binds the chicken prefab and chicken model entity to the breedable mob view, and names the
 * texture and highest skin index that the base view reads.
 */
using Planet.Model.Entity;
using Uniject;
using Uniject.Impl;
using Planet.Service.Tools;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    public class ChickenMobView : BreedableMobEntityView, IChickenMobView
    {
        #region Constructors

        public ChickenMobView([Resource("Prefabs/Entity/Chicken", Name = "Chicken", ScenePath = "Entities/Mobs")] TestableGameObject obj, IChickenMob chickenMapEntity,
            IUnityEventService unityEventService, IToolsService toolsService, IAtlasResources atlasResources) :
            base(obj, chickenMapEntity, unityEventService, toolsService, atlasResources)
        {
        }
        #endregion

        #region Properties
        protected override string TextureName { get { return "Chicken"; } }

        /// <summary>
        /// Highest skin index available for the Chicken texture.
        /// </summary>
        protected override int MaxSkinIndex { get { return 2; } }

        #endregion
    }
}
