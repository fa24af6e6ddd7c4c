/*
 * Abstract base view for mobs that turns server pMapEntity updates into Unity animator, particle,
 * shader, texture and color changes. Subclasses supply the scene components through the abstract
 * properties. Initialize must run first: it hooks visibility and death events, finds the Die clip
 * and appends an OnDied event to it, sets the shader and skin, and applies the first update.
 * Release undoes those subscriptions. The MovementType parameter is set to 0 for idle, 1 for walk
 * and 2 for run. Die plays the death trigger, whose clip event hides the model and plays the
 * explosion.
 */
using System.Collections.Generic;
using DG.Tweening;
using Ninject;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Planet.Tools;
using protocol;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Entity
{
    public abstract class MobEntityView : MapEntityView, IMobEntityView
    {
        #region Constants

        /// <summary>
        /// These bounds limit the magnitude of the walk-speed multiplier in
        /// UnityEventServiceOnUpdate.
        /// </summary>
        private const float MinWalkAnimSpeed = 0.5f;
        private const float MaxWalkAnimSpeed = 2.0f;

        /// <summary>
        /// Holds the movement integer the code writes: 0 when movement completes, 1 for walk, 2 for
        /// run.
        /// </summary>
        private readonly int _movementType = Animator.StringToHash("MovementType");
        private readonly int _movementSpeedMultiplier = Animator.StringToHash("MovementSpeed");
        /// <summary>
        /// This hash serves both as the death trigger and as the key for finding the clip whose
        /// name hashes to the same value.
        /// </summary>
        private readonly int _death = Animator.StringToHash("Die");
        private readonly int _idle = Animator.StringToHash("Idle");
        private readonly int _eat = Animator.StringToHash("Eat");

        protected readonly int Attack = Animator.StringToHash("Attack");

        protected const string OutlineWidth = "_Outline";

        #endregion

        #region Fields

        private readonly IMobEntity _modelEntity;
        private Quaternion _initialRotation;
        private Tween _damageTweenColor;
        /// <summary>
        /// Remembers the last applied highlight so SetHighlight skips repeated calls; it starts
        /// false.
        /// </summary>
        private bool _highlightState;
        /// <summary>
        /// Filled by Initialize. It stays null if the controller has no matching clip, which makes
        /// DeathAnimLength 0 and turns PlayDieAnimation into a no-op.
        /// </summary>
        private AnimationClip _deathClip;

        /// <summary>
        /// Assigned in this constructor, but subclass constructors may overwrite them, as the
        /// enderman does.
        /// </summary>
        protected Shader DefaultShader;
        protected Shader OutlineShader;

        [Inject]
        public override IShadowView ShadowView { get; set; }

        #endregion

        #region Properties

        protected abstract AnimationEventHandler AnimationEventHandler { get; }
        protected abstract Animator Animator { get; }
        protected abstract VisibilityChecker VisibilityChecker { get; }
        protected abstract GameObject ModelContainerGO { get; }
        protected abstract Transform ModelTransform { get; }
        protected abstract Projector ShadowProjector { get; }
        protected abstract GameObject BurningParticle { get; }
        protected abstract ParticleSystem ExplosionParticle { get; }
        protected abstract ParticleSystem StatusEffect { get; }
        public abstract SkinnedMeshRenderer ModelRenderer { get; }

        protected virtual float DeathAnimLength
        {
            get { return _deathClip != null ? _deathClip.length : 0.0f; }
        }

        public virtual Vector3 ModelScale
        {
            get
            {
                return ModelTransform.localScale;
            }
            set
            {
                ModelTransform.localScale = value;
            }
        }

        /// <summary>
        /// Animation event that calls OnDied; Initialize appends it to the end of the death clip.
        /// </summary>
        protected readonly AnimationEvent DieAnimationEvent;
        protected readonly IAtlasResources AtlasResources;

        #endregion

        protected abstract void UpdateInventory(List<pItemStack> items);

        protected MobEntityView(TestableGameObject obj, IMobEntity modelEntity, IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, modelEntity, eventService, toolsService)
        {
            _modelEntity = modelEntity;
            AtlasResources = atlasResources;
            DefaultShader = Shader.Find("Custom/Unlit Colored texture");
            OutlineShader = Shader.Find("Custom/Outline");
            DieAnimationEvent = new AnimationEvent
            {
                functionName = "OnDied"
            };
        }

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);

            // The burning effect starts off until an update explicitly sets is_burning.
            BurningParticle.SetActive(false);

            VisibilityChecker.Visible += VisibilityCheckerOnVisible;
            VisibilityChecker.Invisible += VisibilityCheckerOnInvisible;

            AnimationEventHandler.Died += AnimationEventHandlerOnDied;

            // Scans every clip of the runtime controller for the one whose name hashes to Die.
            var clips = Animator.runtimeAnimatorController.animationClips;

            foreach (var clip in clips)
            {
                if(Animator.StringToHash(clip.name) != _death) continue;

                _deathClip = clip;

                // The event is added only to a clip without events, so repeated Initialize calls
                // on the same clip do not add OnDied twice; a clip that already has events is left
                // unchanged.
                if (_deathClip.events.Length == 0)
                {
                    // Timing the event at the clip's length makes OnDied fire on the last frame,
                    // e.g. at 1.2 s for a 1.2 s clip.
                    DieAnimationEvent.time = _deathClip.length;
                    _deathClip.AddEvent(DieAnimationEvent);
                }

                break;
            }

            // Saved so Resurrect can restore the spawn rotation.
            _initialRotation = Obj.Transform.Rotation;
            ModelRenderer.material.shader = DefaultShader;

            // Entity color becomes the skin index, clamped to the valid range: with MaxSkinIndex
            // 3, color 7 gives 3 and color -1 gives 0.
            int skinIndex = Mathf.Clamp(mapEntity.color, 0, MaxSkinIndex);

            // A MaxSkinIndex of 0 (the default) keeps the prefab's own texture.
            if (MaxSkinIndex != 0)
            {
                ModelRenderer.material.mainTexture = AtlasResources.GetMobSkinTexture(TextureName, skinIndex);
            }

            // Routed through the virtual method so subclass overrides also handle the initial
            // state.
            UpdateEntityInfo(id, mapEntity);

            // Clearing Dead means a reused view starts alive.
            Mob.Dead = false;
            Enabled = false;
        }

        protected virtual string TextureName
        {
            get { return string.Empty; }
        }

        protected virtual int MaxSkinIndex
        {
            get { return 0; }
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            // Absent fields leave the current state unchanged; only specified values switch the
            // fire effect.
            if (mapEntity.is_burningSpecified)
            {
                BurningParticle.SetActive(mapEntity.is_burning);
            }

            // A null block leaves effects unchanged, while a present but empty list stops them in
            // UpdateStatusEffects.
            if (mapEntity.status_effects != null)
            {
                UpdateStatusEffects(mapEntity.status_effects.status_effects);
            }

            if (mapEntity.inventory != null)
            {
                UpdateInventory(mapEntity.inventory.item_stacks);
            }

            if (!mapEntity.mob_animationSpecified)
            {
                return;
            }

            switch (mapEntity.mob_animation)
            {
                case pMobAnimation.MOB_ANIM_EAT:
                    EatAnimation();
                    break;
                case pMobAnimation.MOB_ANIM_SIT_IDLE:
                case pMobAnimation.MOB_ANIM_STAND_IDLE:
                    IdleAnimation();
                    break;
                case pMobAnimation.MOB_ANIM_RUN:
                    RunAnimation();
                    break;
                case pMobAnimation.MOB_ANIM_JUMP:
                    JumpAnimation();
                    break;
                case pMobAnimation.MOB_ANIM_WALK:
                    // A walk report acts only while running (2), stepping down to walk; walking
                    // from idle is started by OnMovementStarted instead.
                    if (Animator.isActiveAndEnabled && Animator.GetInteger(_movementType) == 2)
                    {
                        WalkAnimation();
                    }

                    break;
            }
        }

        protected void AnimationEventHandlerOnDied()
        {
            // Reached from the clip's OnDied event; it hides the whole model and shows the
            // explosion in its place.
            if (ModelContainerGO == null)
            {
                return;
            }

            ModelContainerGO.SetActive(false);
            ShowExplosionParticles();
        }

        protected override void VisibilityCheckerOnVisible()
        {
            base.VisibilityCheckerOnVisible();

            // Only a living mob takes the model's rotation on reappearing, so a dead body keeps
            // its pose.
            if (!_modelEntity.Dead)
            {
                Obj.Transform.Rotation = Quaternion.Euler(Mob.Rotation);
            }
        }

        private void ShowExplosionParticles()
        {
            if (ExplosionParticle == null)
            {
                return;
            }

            ExplosionParticle.Play();
        }

        public IMobEntity Mob
        {
            get { return _modelEntity; }
        }

        public override void SetColor(Color color)
        {
            ModelRenderer.material.color = color;
        }

        protected override void OnMovementCompleted()
        {
            if (!Animator.isInitialized || !Animator.isActiveAndEnabled)
            {
                return;
            }

            // Returns the animator to idle with the normal playback speed.
            Animator.SetInteger(_movementType, 0);
            Animator.SetFloat(_movementSpeedMultiplier, 1);
        }

        protected override void OnMovementStarted()
        {
            // Walking starts only from idle (0), never for a dead mob, and does not downgrade a
            // run.
            if (Mob.Dead || !Animator.isActiveAndEnabled || Animator.GetInteger(_movementType) != 0)
            {
                return;
            }

            WalkAnimation();
        }


        public override void VisualizeDamage(Color color)
        {
            // New hits are ignored while a flash is running. The tween fades to red over 0.25 s
            // and then back to the given color over another 0.25 s.
            if (_damageTweenColor != null && _damageTweenColor.IsPlaying())
            {
                return;
            }
            
            _damageTweenColor = DOTween.To(() => ModelRenderer.material.color,
                (value) => ModelRenderer.material.color = value, Color.red, .25f)
                .OnComplete(() =>
                {
                    // The return tween is stored in the same field, so IsPlaying still blocks hits
                    // during it and Release can kill it.
                    _damageTweenColor = DOTween.To(() => ModelRenderer.material.color,
                        (value) => ModelRenderer.material.color = value, color, .25f);
                });
        }

        public virtual Color Color
        {
            get { return ModelRenderer.material.color; }
            set { ModelRenderer.material.color = value; }
        }

        public virtual void Die()
        {
            // The order matters: mark dead, stop movement and effects, then snap to the last
            // received position before placing the body and playing the animation.
            Mob.Dead = true;
            ResetMovement();
            StopStatusEffect();
            Mob.SetPositionAndBounds(LastReceivedPosition);
            // Stands the body at the bottom center of its box: center (1, 6, 3) with MinY 5 gives
            // (1, 5, 3).
            Obj.Transform.Position = new Vector3(Mob.BoundingBox.Center.x, Mob.BoundingBox.MinY, Mob.BoundingBox.Center.z);
            BurningParticle.SetActive(false);
            PlayDieAnimation();
            CurrentBlobShadowVisibilityConditions = BlobShadowVisibilityConditions.None;
        }

        public virtual void SetHighlight(bool state, float size)
        {
            if (_highlightState == state)
            {
                return;
            }

            // Highlight swaps the whole shader; the width is set only when the outline shader
            // exposes the _Outline property.
            ModelRenderer.material.shader = state ? OutlineShader : DefaultShader;

            if (state && ModelRenderer.material.HasProperty(OutlineWidth))
            {
                ModelRenderer.material.SetFloat(OutlineWidth, size);
            }

            _highlightState = state;
        }

        public void Resurrect()
        {
            // Restores the rotation captured in Initialize and clears Dead before re-running the
            // visibility check.
            Obj.Transform.Rotation = _initialRotation;
            Mob.Dead = false;
            CheckVisibility();
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }
            // Clears a pending Die trigger so it cannot replay after resurrection.
            Animator.ResetTrigger(_death);
        }

        public override IList<IReleasable> Release()
        {
            // Kill(false) stops the flash without jumping it to its end value.
            if (_damageTweenColor != null)
            {
                _damageTweenColor.Kill(false);
            }

            // These unsubscriptions mirror the ones made in Initialize.
            VisibilityChecker.Visible -= VisibilityCheckerOnVisible;
            VisibilityChecker.Invisible -= VisibilityCheckerOnInvisible;

            AnimationEventHandler.Died -= AnimationEventHandlerOnDied;

            return base.Release();
        }

        protected virtual void JumpAnimation()
        {
        }

        private void WalkAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            Animator.SetInteger(_movementType, 1);
        }

        private void RunAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            Animator.SetInteger(_movementType, 2);
        }

        protected virtual void EatAnimation()
        {
            // Eat and idle are skipped while moving, so they do not override the walk or run
            // animation.
            if (IsMoving || !Animator.isActiveAndEnabled)
            {
                return;
            }

            Animator.Play(_eat);
        }

        private void IdleAnimation()
        {
            // Idle plays only if layer 0 actually has an Idle state.
            if (IsMoving || !Animator.isActiveAndEnabled || !Animator.HasState(0, _idle))
            {
                return;
            }

            Animator.Play(_idle, 0);
        }
        
        private void UpdateStatusEffects(List<pStatusEffect> currentEffects)
        {
            // Dead mobs ignore effect updates. Otherwise the renderer is shown first and hidden
            // again only if an invisibility effect is present, so visibility follows the current
            // list on every update.
            if (Mob.Dead)
            {
                return;
            }

            EnableRenderer(true);

            if (currentEffects == null || currentEffects.Count == 0)
            {
                StopStatusEffect();
                return;
            }

            for (int i = 0; i < currentEffects.Count; i++)
            {
                if (currentEffects[i].type == pStatusEffectType.STATUS_EFFECT_INVISIBILITY)
                {
                    EnableRenderer(false);
                    break;
                }
            }

            // The particle start color comes from the combined effects as computed by
            // CalcPotionLiquidColor.
            PlayStatusEffectWithColor(CalcPotionLiquidColor(currentEffects));
        }

        private void PlayStatusEffectWithColor(Color color)
        {
            ParticleSystem.MainModule mainModule = StatusEffect.main;
            mainModule.startColor = color;
            StatusEffect.gameObject.SetActive(true);
        }

        private void StopStatusEffect()
        {
            StatusEffect.gameObject.SetActive(false);
        }

        protected virtual void EnableRenderer(bool state)
        {
            // Hiding covers both the model container and the blob shadow projector.
            ModelContainerGO.SetActive(state);
            ShadowProjector.enabled = state;
        }

        public virtual void AttackAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            Animator.Play(Attack);
        }

        protected virtual void PlayDieAnimation()
        {
            // Does nothing unless Initialize found a death clip and the animator is active.
            if (_deathClip == null || !Animator.isActiveAndEnabled)
            {
                return;
            }

            Animator.SetInteger(_movementType, 0);
            Animator.SetTrigger(_death);
        }

        public int GetDurationDieAnimation()
        {
            // Total death time in milliseconds, truncated: a 1.5 s clip plus a 0.5 s explosion
            // gives 2000.
            var duration = DeathAnimLength;
            
            if (ExplosionParticle != null)
            {
                duration += ExplosionParticle.main.duration;
            }

            return (int)(duration * 1000);
        }

        public override void UnityEventServiceOnUpdate()
        {
            base.UnityEventServiceOnUpdate();

            if (!Animator.isActiveAndEnabled || Animator.GetInteger(_movementType) != 1)
            {
                return;
            }

            // Applies only while walking. The magnitude is clamped to 0.5–2 and the sign kept:
            // speed -3 gives -2, 0.2 gives 0.5, and 0 gives 0.5 because Mathf.Sign(0) is 1.
            Animator.SetFloat(_movementSpeedMultiplier, Mathf.Clamp(Mathf.Abs(WalkAnimationSpeed), MinWalkAnimSpeed,
                MaxWalkAnimSpeed) * Mathf.Sign(WalkAnimationSpeed));
        }
    }
}
