/*
 * Binds the cow prefab and cow model entity to the breedable mob view, and supplies the texture
 * name and skin range the base view reads.
 */
using Planet.Model.Entity;
using Uniject;
using Uniject.Impl;
using Planet.Service.Tools;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    /// <summary>
    /// View for cow entity.
    /// </summary>
    public class CowMobView : BreedableMobEntityView, ICowMobView
    {
        #region Constructors
        public CowMobView([Resource("Prefabs/Entity/Cow", Name = "Cow", ScenePath = "Entities/Mobs")] TestableGameObject obj, ICowMob cowMapEntity,
            IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, cowMapEntity, eventService, toolsService, atlasResources)
        {
        }

        #endregion

        #region Properties
        protected override string TextureName
        {
            get { return "Cow"; }
        }

        /// <summary>
        /// Highest skin index available for the Cow texture; the same value as the chicken view.
        /// </summary>
        protected override int MaxSkinIndex
        {
            get
            {
                return 2;
            }
        }
        #endregion
    }
}
