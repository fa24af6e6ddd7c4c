/*
 * Applies breeding-related fields from server entity updates to a mob view. Each optional field is
 * read only when its Specified flag is set, so fields that were not sent keep their last value.
 * Maturity sets IsBaby, the hungry flag is copied to the model entity, and the in-love flag starts
 * or stops the breeding particle.
 */
using Planet.Service.Tools;
using protocol;
using Uniject;
using Uniject.Impl;
using Planet.Model.Entity;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// Base view for breedable mob entities.
    /// </summary>
    public abstract class BreedableMobEntityView : MobEntityHierarchyView, IBreedableMobEntityView
    {
        #region Inject
        /// <summary>
        /// Particle system at the given prefab path, played while the mob is in love.
        /// </summary>
        [Specify("SFX/BreedingParticle")]
        private ParticleSystem _breedingParticle;
        #endregion
        #region Constructors

        protected BreedableMobEntityView(TestableGameObject obj, IBreedableMobEntity modelEntity,
            IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, modelEntity, eventService, toolsService, atlasResources)
        {
            // Kept with its breedable type so the hungry flag can be written to it.
            _modelEntity = modelEntity;
        }
        #endregion

        #region Fields
        private readonly IBreedableMobEntity _modelEntity;

        #endregion

        #region Properties
        /// <summary>
        /// Is entity a baby - should be scale down smaller.
        /// </summary>
        public bool IsBaby { get; private set; }

        #endregion

        #region Methods

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            if (mapEntity.maturitySpecified)
            {
                // Only maturity 1 marks a baby; any other value that is sent clears it.
                IsBaby = mapEntity.maturity == 1;
            }

            if (mapEntity.is_hungrySpecified)
            {
                _modelEntity.IsHungry = mapEntity.is_hungry;
            }

            if (mapEntity.is_in_loveSpecified)
            {
                if (mapEntity.is_in_love)
                {
                    StartBreedingParticle();
                }
                else
                {
                    StopBreedingParticle();
                }
            }
        }

        /// <summary>
        /// Deactivates breeding particle.
        /// </summary>
        protected virtual void StopBreedingParticle()
        {
            // Guarded so repeated not-in-love updates issue no further stops.
            if (_breedingParticle.isPlaying)
            {
                _breedingParticle.Stop();
            }
        }

        /// <summary>
        /// Activates breeding particle.
        /// </summary>
        protected virtual void StartBreedingParticle()
        {
            // Guarded so play is issued only when the particle is not already running.
            if (!_breedingParticle.isPlaying)
            {
                _breedingParticle.Play();
            }
        }

        #endregion
    }
}
