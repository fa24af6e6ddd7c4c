/*
 * Renders a witch whose held item is a potion bottle and whose animations drive drinking, aiming
 * and ambient effects. The bottle parts are given to the base tool properties. Initialize
 * subscribes to the drinking-end event that hides the bottle, and Release unsubscribes. On each
 * update a living, enabled witch has a small random chance to play purple particles and an ambient
 * sound, and the eat, aim and death paths add sounds or hide the bottle around the base behavior.
 */
using Planet.Controller.Audio;
using Planet.Model.Map.Block.Builder;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Model.Entity;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.Model.Audio;
using protocol;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    public class WitchMobView : ArmedMobEntityView, IWitchMobView
    {
        /// <summary>
        /// The bottle node supplies the filter, object and renderer returned by ToolFilter,
        /// ToolGameObject and ToolRenderer.
        /// </summary>
        [Specify("Model/spin/body/hand_top_r/hand_mid_r/bottle/Bottle")]
        private MeshFilter _potionFilter;
        [Specify("Model/spin/body/hand_top_r/hand_mid_r/bottle/Bottle")]
        private GameObject _potionGameObject;
        [Specify("Model/spin/body/hand_top_r/hand_mid_r/bottle/Bottle")]
        private MeshRenderer _potionRenderer;
        [Specify("SFX/PurpleMagic")]
        private ParticleSystem _purpleMagic;

        private readonly IAudioController _audioController;

        /// <summary>
        /// Chance per update: at 60 updates a second that averages one burst about every 2000
        /// updates, or roughly 33 seconds.
        /// </summary>
        private const float ChanceToEmitParticle = 0.0005f;

        /// <summary>
        /// Animator hashes: Drinking is a state played directly, and IsAiming is a bool parameter.
        /// </summary>
        private readonly int _drinking = Animator.StringToHash("Drinking");
        private readonly int _isAiming = Animator.StringToHash("IsAiming");
        private Vector2 _skinTextureOffset;

        public WitchMobView([Resource("Prefabs/Entity/Witch", ScenePath = "Entities/Mobs")] TestableGameObject obj,
                             IWitchMob witch,
                             IToolsService toolsService,
                             IUnityEventService eventService,
                             IAudioController audioController,
                             IItemSet itemSet,
                             IAtlasResources atlasResources,
                             IToolModelFactory toolModelFactory,
                             IItemBuilder itemBuilder,
                             IAudio audio,
                             IOptions options)
            : base(obj, witch, toolsService, eventService, itemSet, atlasResources, toolModelFactory, itemBuilder, audio, options)
        {
            _audioController = audioController;
        }

        protected override MeshFilter ToolFilter { get { return _potionFilter; } }

        protected override GameObject ToolGameObject { get { return _potionGameObject; } }

        protected override MeshRenderer ToolRenderer { get { return _potionRenderer; } }

        protected override bool IsAbleToShoot { get { return true; } }

        #region MobEntityHierarchyView methods

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);
            // Removed again in Release.
            AnimationEventHandler.DrinkingEnd += AnimationEventHandlerOnDrinkingEnd;
        }

        public override System.Collections.Generic.IList<Uniject.Interface.IReleasable> Release()
        {
            AnimationEventHandler.DrinkingEnd -= AnimationEventHandlerOnDrinkingEnd;
            return base.Release();
        }

        private void AnimationEventHandlerOnDrinkingEnd()
        {
            // Hides the bottle when the drinking animation signals its end.
            _potionGameObject.SetActive(false);
        }

        #endregion

        #region ServiceUpdate

        public override void UnityEventServiceOnUpdate()
        {
            // Random.value lies in [0,1], so with 0.0005 the check passes about once in 2000
            // updates.
            if (Enabled && !Mob.Dead && Random.value <= ChanceToEmitParticle)
            {
                _purpleMagic.Play();
                _audioController.PlayWitchAmbient(Mob.Position);
            }
            base.UnityEventServiceOnUpdate();
        }

        #endregion

        #region private methods - animations

        /// <summary>
        /// Eating is shown as drinking, and the sound plays only when the animation was started.
        /// </summary>
        protected override void EatAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }
            Animator.Play(_drinking);
            _audioController.PlayWitchDrink(Mob.Position);
        }

        protected override void PlayDieAnimation()
        {
            base.PlayDieAnimation();
            // The bottle is hidden after the base death handling has run.
            _potionGameObject.SetActive(false);
        }

        protected override void StartAimingAnimation()
        {
            // Checks isInitialized rather than isActiveAndEnabled, and returns when already
            // aiming, so the throw sound plays once per aim.
            if (!Animator.isInitialized || Animator.GetBool(_isAiming))
            {
                return;
            }
            Animator.SetBool(_isAiming, true);
            _audioController.PlayWitchThrow(Mob.Position);
        }

        public override void StopAimingAnimation()
        {
            // Returns early when not aiming, so repeated stop calls do nothing.
            if (!Animator.isInitialized || !Animator.GetBool(_isAiming))
            {
                return;
            }
            Animator.SetBool(_isAiming, false);
        }

        #endregion
    }
}
