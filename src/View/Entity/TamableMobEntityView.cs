/*
 * Adds a sitting pose to breedable mobs that can be tamed. UpdateEntityInfo maps the server's mob
 * animation to sitting or standing. The last requested pose is remembered and applied again when
 * the mob becomes visible, because pose changes are skipped while the animator is inactive.
 */
using Planet.Model.Entity;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Service.Tools;
using protocol;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    public abstract class TamableMobEntityView : BreedableMobEntityView, ITamableMobEntityView
    {
        /// <summary>
        /// Requested sitting state, kept even when the animator could not apply it.
        /// </summary>
        private bool _isSitting;
        private readonly int _sittingAnim = Animator.StringToHash("IsSitting");

        protected TamableMobEntityView(TestableGameObject obj, ITamableMobEntity modelEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, modelEntity, eventService, toolsService, atlasResources)
        {
        }

        #region MobEntityHierarchyView methods

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            // An update without an animation field leaves the pose as it was.
            if (!mapEntity.mob_animationSpecified)
            {
                return;
            }

            // Only TAME_SITTING and NONE change the pose; every other animation value leaves it
            // alone.
            switch (mapEntity.mob_animation)
            {
                case pMobAnimation.TAME_SITTING:
                    SittingAnimation(true);
                    break;
                case pMobAnimation.NONE:
                    SittingAnimation(false);
                    break;
            }
        }

        protected override void VisibilityCheckerOnVisible()
        {
            base.VisibilityCheckerOnVisible();
            SittingAnimation(_isSitting);
        }

        #endregion

        #region private methods

        private void SittingAnimation(bool state)
        {
            // Stored before the checks, so VisibilityCheckerOnVisible can apply a pose that was
            // skipped here.
            _isSitting = state;
            // Returns without changes when the animator is inactive or already holds this value.
            if (!Animator.isActiveAndEnabled || Animator.GetBool(_sittingAnim) == state)
            {
                return;
            }
            Animator.SetBool(_sittingAnim, state);
        }

        #endregion
    }
}
