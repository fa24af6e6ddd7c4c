/*
 * Renders the enderman on top of the armed-mob view. It binds the held-item renderer, mesh filter
 * and object to an item node under the right-arm bones, and swaps in masked-tint shaders. Each
 * entity update keeps the purple particle effect running and plays a stare sound when the mob has
 * an attack target. Instant moves play a random portal sound, and attacks pick a block-carrying
 * variant when an item is in hand. The animator's MovingBlock flag follows HasItemInHand on
 * inventory updates and again when the mob becomes visible.
 */
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Model.Audio;
using protocol;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    public class EndermanMobView : ArmedMobEntityView, IEndermanMobView
    {
        /// <summary>
        /// All three item fields bind to the same Item node, as its renderer, mesh filter and game
        /// object, and are exposed through the Tool* overrides below.
        /// </summary>
        [Specify("Model/enderman_control/body_bone1_control/body_bone2_control/body_bone3_control/arm_r_bone1/arm_r_bone2/arm_r_bone3/ItemContainer/Item")]
        private MeshRenderer _toolRenderer;

        [Specify("Model/enderman_control/body_bone1_control/body_bone2_control/body_bone3_control/arm_r_bone1/arm_r_bone2/arm_r_bone3/ItemContainer/Item")]
        private MeshFilter _toolFilter;

        [Specify("Model/enderman_control/body_bone1_control/body_bone2_control/body_bone3_control/arm_r_bone1/arm_r_bone2/arm_r_bone3/ItemContainer/Item")]
        private GameObject _toolGameObject;

        [Specify("SFX/PurpleMagic")]
        private ParticleSystem _purpleMagic;

        private Vector2 _skinTextureOffset;
        private Shader _invisibilityShader;
        /// <summary>
        /// Set only by EnableRenderer, so it is false until the first call; while false, SetColor
        /// paints the model white.
        /// </summary>
        private bool _isVisible;

        private readonly int _movingBlockStr = Animator.StringToHash("MovingBlock");
        private readonly int _attackWithBlock = Animator.StringToHash("AttackWithBlock");
        
        private const string DefaultShaderPath = "Custom/Masked Tint/Opaque";
        private const string OutlineShaderPath = "Custom/Masked Tint/Outline";
        private const string InvisibilityShaderPath = "Custom/UnlitAlphaTransparent2Faces";

        /// <summary>
        /// The base constructor runs first and assigns its own default and outline shaders, so
        /// these two assignments replace them with the masked-tint variants for this mob.
        /// </summary>
        public EndermanMobView([Resource("Prefabs/Entity/Enderman", Name = "Enderman", ScenePath = "Entities/Mobs")] TestableGameObject obj, IEndermanMob endermanMapEntity, IToolsService toolsService, IUnityEventService eventService, IItemSet itemSet, IAtlasResources atlasResources, IToolModelFactory toolModelFactory, IItemBuilder itemBuilder, IAudio audio, IOptions options) 
            : base(obj, endermanMapEntity, toolsService, eventService, itemSet, atlasResources, toolModelFactory, itemBuilder, audio, options)
        {
            DefaultShader = Shader.Find(DefaultShaderPath);
            OutlineShader = Shader.Find(OutlineShaderPath);
        }

        protected override Shader InvisibilityShader
        {
            get
            {
                // The shader is looked up on first use and cached; if Shader.Find returns null,
                // the lookup is simply repeated on the next access.
                return _invisibilityShader ?? (_invisibilityShader = Shader.Find(InvisibilityShaderPath));
            }
        }

        protected override MeshFilter ToolFilter
        {
            get
            {
                return _toolFilter;
            }
        }

        protected override GameObject ToolGameObject
        {
            get
            {
                return _toolGameObject;
            }
        }

        protected override MeshRenderer ToolRenderer
        {
            get
            {
                return _toolRenderer;
            }
        }

        public override void SetColor(Color color)
        {
            // While the renderer is hidden, any requested tint is ignored and the material is
            // reset to white.
            Color matColor = _isVisible ? color : Color.white;
            ModelRenderer.material.color = matColor;
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);
            // Restarts the particle whenever it has stopped, for example after PlayDieAnimation
            // stopped it and a later update arrives.
            if (!_purpleMagic.isPlaying)
            {
                _purpleMagic.Play();
            }

            // The stare clip is skipped while the AudioSource already reports it is playing, so
            // repeated updates with a target do not stack the sound.
            if (mapEntity.has_attack_target && !AudioSource.isPlaying)
            {
                AudioSource.PlayOneShot(Audio.EndermanStare, Options.SoundVolume);
            }
        }
        
        public override void MoveTo(Vector3 mpPosition, Vector3 mpRotation, bool isInstant)
        {
            // Only instant moves get a portal clip, picked at random from the EndermanPortal set
            // before the base class performs the move.
            if (isInstant)
            {
                AudioSource.PlayOneShot(Audio.EndermanPortal.GetRandomItem(), Options.SoundVolume);
            }

            base.MoveTo(mpPosition, mpRotation, isInstant);
        }

        public override void AttackAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            // With an item in hand the AttackWithBlock state plays; otherwise the shared Attack
            // state from the base class does.
            Animator.Play(HasItemInHand ? _attackWithBlock : Attack);
        }

        protected override void EnableRenderer(bool state)
        {
            // Recorded before the base call so that SetColor, which reads this flag, already sees
            // the new state.
            _isVisible = state;
            base.EnableRenderer(state);
        }

        protected override void VisibilityCheckerOnVisible()
        {
            base.VisibilityCheckerOnVisible();
            // Re-applies the flag on becoming visible, because UpdateInventory skips setting it
            // while the animator is inactive.
            Animator.SetBool(_movingBlockStr, HasItemInHand);
        }

        protected override void UpdateInventory(List<pItemStack> items)
        {
            base.UpdateInventory(items);

            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            Animator.SetBool(_movingBlockStr, HasItemInHand);
        }

        protected override void PlayDieAnimation()
        {
            // The particle and any playing sound are stopped before the base death animation runs.
            _purpleMagic.Stop();
            AudioSource.Stop();
            base.PlayDieAnimation();
        }
    }
}
