/*
 * Renders a skeleton mob that wears armor and holds a tool, and swaps a separate death model in
 * when it dies. The constructor subscribes to the death model's animation event handler, and
 * Release unsubscribes. Initialize places the die event at the end of the death clip, adds it only
 * once, and copies the live model's texture onto every death-model mesh. PlayDieAnimation later
 * copies the current color, stops the audio and swaps the live model for the death model. The
 * overridden properties give the base armor and tool logic the prefab parts found by path.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Model.Map.Block.Builder;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using Planet.Controller.Audio;
using Planet.Model.Audio;
using Planet.Model.Entity;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using protocol;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    public class SkeletonMobView : ArmoredMobEntityView, ISkeletonMobView
    {
        /// <summary>
        /// The three DeathModel fields resolve the same child as different component types;
        /// Initialize and PlayDieAnimation use all of them.
        /// </summary>
        [Specify("DeathModel")]
        private GameObject _deathModelGO;
        [Specify("Model")]
        private GameObject _modelGO;
        [Specify("DeathModel")]
        private Animation _animation;
        [Specify("DeathModel")]
        private AnimationEventHandler _animationEventHandler;
        [Specify("Model")]
        private AudioSource _audioSource;

        [Specify("Model/spin/body_spinner/body/armor_chestplate", CreateIfMissing = true)]
        private ArmorModel _chestPlate;
        [Specify("Model/spin/body_spinner/head_spinner/armor_helmet", CreateIfMissing = true)]
        private ArmorModel _helmet;
        [Specify("Model/spin/body_spinner/arm_top_l/armor_shoulder_l", CreateIfMissing = true)]
        private ArmorModel _lArm;
        [Specify("Model/leg_top_l/leg_mid_l/armor_boot_l", CreateIfMissing = true)]
        private ArmorModel _lBoot;
        [Specify("Model/leg_top_l/armor_leggings_l", CreateIfMissing = true)]
        private ArmorModel _lLeggings;
        [Specify("Model/spin/body_spinner/arm_top_r/armor_shoulder_r", CreateIfMissing = true)]
        private ArmorModel _rArm;
        [Specify("Model/leg_top_r/leg_mid_r/armor_boot_r", CreateIfMissing = true)]
        private ArmorModel _rBoot;
        [Specify("Model/leg_top_r/armor_leggings_r", CreateIfMissing = true)]
        private ArmorModel _rLeggings;

        /// <summary>
        /// Pumpkin head slot: the same child node supplies the armor component, its renderer and
        /// its mesh filter.
        /// </summary>
        [Specify("Model/spin/body_spinner/head_spinner/Pumpkin", CreateIfMissing = true)]
        private ArmorModel _pumpkinHead;
        [Specify("Model/spin/body_spinner/head_spinner/Pumpkin", CreateIfMissing = true)]
        private MeshRenderer _pumpkinRenderer;
        [Specify("Model/spin/body_spinner/head_spinner/Pumpkin")]
        private MeshFilter _pumpkinFilter;

        /// <summary>
        /// The hand snap point supplies the renderer, filter and object for whatever item the base
        /// class puts in the hand.
        /// </summary>
        [Specify("Model/spin/body_spinner/arm_top_r/arm_mid_r/hand_r/items_snap")]
        private MeshRenderer _toolRenderer;
        [Specify("Model/spin/body_spinner/arm_top_r/arm_mid_r/hand_r/items_snap")]
        private MeshFilter _toolFilter;
        [Specify("Model/spin/body_spinner/arm_top_r/arm_mid_r/hand_r/items_snap")]
        private GameObject _toolGameObject;

        /// <summary>
        /// Hashed once, so AttackAnimation plays the state without a string lookup on each call.
        /// </summary>
        private readonly int _swordAttack = Animator.StringToHash("SwordAttack");

        public SkeletonMobView([Resource("Prefabs/Entity/SkeletonNew", Name = "Skeleton", ScenePath = "Entities/Mobs")] TestableGameObject obj,
            ISkeletonMob mapEntity,
            IUnityEventService eventService,
            IItemSet itemSet,
            IAtlasResources atlasResources,
            IItemBuilder itemBuilder,
            IToolModelFactory toolModelFactory,
            IAudio audio,
            IOptions options,
            IToolsService toolsService)
            : base(obj, mapEntity, toolsService, eventService, itemSet, atlasResources, toolModelFactory, itemBuilder, audio, options)
        {
            // Paired with the unsubscribe in Release.
            _animationEventHandler.Died += AnimationEventHandlerOnDied;
        }

        /// <summary>
        /// Length of the death clip, or 0 when there is no Animation component; Initialize uses it
        /// to time the die event.
        /// </summary>
        protected override float DeathAnimLength
        {
            get { return _animation != null ? _animation.clip.length : 0; }
        }

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);
            // An event time equal to the clip length puts the event on the last frame, so it fires
            // as the death animation ends.
            DieAnimationEvent.time = DeathAnimLength;
            // Matched by function name, so repeated Initialize calls, or other views using the
            // same clip asset, do not add a second copy of the event.
            if (!_animation.clip.events.Any(e => e.functionName == DieAnimationEvent.functionName))
            {
                _animation.clip.AddEvent(DieAnimationEvent);
            }
            // Death-model meshes take the live model's texture, so the skin chosen for the live
            // model carries over after death.
            MeshRenderer[] renderers = _deathModelGO.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].material.mainTexture = ModelRenderer.material.mainTexture;
            }
        }

        /// <summary>
        /// Runs at death time rather than in Initialize, so the death model takes the latest tint.
        /// </summary>
        private void SetDeathModelColor()
        {
            MeshRenderer[] renderers = _deathModelGO.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].material.color = Color;
            }
        }

        #region private methods

        protected override void PlayDieAnimation()
        {
            // Without both models there is nothing to swap, so the whole die effect is skipped.
            if (_modelGO == null || _deathModelGO == null)
            {
                return;
            }
            SetDeathModelColor();
            // The live model's sound is stopped before that model is hidden.
            _audioSource.Stop();
            _modelGO.SetActive(false);
            _deathModelGO.SetActive(true);
        }

        /// <summary>
        /// Nothing plays when the animator is inactive or a bow is in hand; the sword swing is used
        /// only for other held items.
        /// </summary>
        public override void AttackAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            if (!IsBowInHand)
            {
                Animator.Play(_swordAttack);
            }
        }

        #endregion

        public override IList<IReleasable> Release()
        {
            // Removes the subscription made in the constructor.
            _animationEventHandler.Died -= AnimationEventHandlerOnDied;
            return base.Release();
        }

        #region ITool Properties

        protected override ArmorModel RArm { get { return _rArm; } }

        protected override ArmorModel RBoot { get { return _rBoot; } }

        protected override ArmorModel RLeggings { get { return _rLeggings; } }

        protected override ArmorModel LArm { get { return _lArm; } }

        protected override ArmorModel LBoot { get { return _lBoot; } }

        protected override ArmorModel LLeggings { get { return _lLeggings; } }

        protected override ArmorModel Helmet { get { return _helmet; } }

        protected override ArmorModel ChestPlate { get { return _chestPlate; } }

        protected override ArmorModel PumpkinHead { get { return _pumpkinHead; } }

        protected override MeshRenderer PumpkinRenderer { get { return _pumpkinRenderer; } }

        protected override MeshFilter PumpkinFilter { get { return _pumpkinFilter; } }

        protected override MeshFilter ToolFilter { get { return _toolFilter; } }

        protected override GameObject ToolGameObject { get { return _toolGameObject; } }

        protected override MeshRenderer ToolRenderer { get { return _toolRenderer; } }

        protected override AudioSource AudioSource { get { return _audioSource; } }

        protected override bool IsAbleToShoot { get { return true; } }

        /// <summary>
        /// Texture name and highest skin index (5) that this view reports to the base class.
        /// </summary>
        protected override string TextureName { get { return "Skeleton"; } }

        protected override int MaxSkinIndex
        {
            get { return 5; }
        }

        #endregion
    }
}
