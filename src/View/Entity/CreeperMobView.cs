/*
 * Drives a creeper's swelling, blinking, charged shell and visibility. Server animation updates
 * flip a swelling flag and mark a change, and each frame update then grows or shrinks the model
 * scale at a fixed rate between 1 and 1.3, blinking the skin texture until the limit is reached.
 * The charged flag shows or hides a shell whose texture scrolls on every update. The skin texture
 * is captured after initialization so blinking can restore it, and renderer visibility swaps
 * between the creeper's own shaders and an invisibility shader.
 */
using System;
using Planet.Service.Tools;
using Planet.Model.Entity;
using Planet.Tools.Extensions;
using protocol;
using Uniject;
using Uniject.Impl;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.View.Entity
{
    /// <summary>
    /// View for creeper mob.
    /// </summary>
    public class CreeperMobView : MobEntityHierarchyView, ICreeperMobView
    {
        #region Constants

        /// <summary>
        /// Minimum seconds between texture toggles while swelling.
        /// </summary>
        private const float BlinkPeriod = 0.1f;
        private const string DefaultShaderPath = "Custom/Masked Tint/Opaque";
        private const float MaxSwellingValue = 1.3f;
        private const float MinSwellingValue = 1f;
        private const string OutlineShaderPath = "Custom/Masked Tint/Outline";
        private const float ShellAnimationSpeed = 0.005f;
        /// <summary>
        /// Seconds needed to swell from the minimum to the maximum scale.
        /// </summary>
        private const float SwellingTime = 1.5f;
        #endregion

        #region Constructors
        public CreeperMobView([Resource("Prefabs/Entity/Creeper", Name = "Creeper", ScenePath = "Entities/Mobs")] TestableGameObject obj, ICreeperMob creeperMob,
            IUnityEventService eventService, IToolsService toolsService, IAtlasResources atlasResources)
            : base(obj, creeperMob, eventService, toolsService, atlasResources)
        {
            // Stores the shaders both in the base properties and in private fields, so
            // EnableRenderer can restore them after invisibility.
            DefaultShader = _defaultShader = Shader.Find(DefaultShaderPath);
            OutlineShader = _outlineShader = Shader.Find(OutlineShaderPath);
            // (1.3 - 1) / 1.5 = 0.2 scale units per second.
            _swellingValuePerSecond = (MaxSwellingValue - MinSwellingValue) / SwellingTime;
        }
        #endregion

        #region Injects
        [Specify("Model/ChargedShell")]
        private GameObject _shellGameObject;

        [Specify("Model/ChargedShell")]
        private SkinnedMeshRenderer _shellRenderer;
        #endregion

        #region Fields

        /// <summary>
        /// Setuped default shader.
        /// Every instances of this class should use the same intance if needed.
        /// </summary>
        private readonly Shader _defaultShader;

        /// <summary>
        /// Setuped outline shader.
        /// Every instances of this class should use the same intance if needed.
        /// </summary>
        private readonly Shader _outlineShader;

        private readonly float _swellingValuePerSecond;

        private Shader _invisibilityShader;
        #endregion

        #region Properties
        private Shader InvisibilityShader
        {
            get
            {
                return _invisibilityShader ?? (_invisibilityShader = Shader.Find("Custom/UnlitAlphaTransparent2Faces"));
            }
        }

        protected override string TextureName
        {
            get { return "Creeper"; }
        }

        protected override int MaxSkinIndex
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region Methods
        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);
            // Captured after base initialization; Blinking toggles between this texture and none.
            _skinTexture = ModelRenderer.material.mainTexture;
        }

        public override void SetColor(Color color)
        {
            // A hidden creeper is tinted white instead of the given color; the base SetColor is
            // not called.
            if (!_isVisible)
            {
                color = Color.white;
            }

            ModelRenderer.material.color = color;
            // The shell takes the new RGB but keeps its own alpha.
            _shellRenderer.material.color = new Color(color.r, color.g, color.b, _shellRenderer.material.color.a);
        }
        #endregion

        #region Fields
        private bool _change;
        private float _lastBlinkingTime;
        private bool _isSwelling;
        private Texture _skinTexture;

        private bool _isVisible;
        #endregion
        #region Methods
        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            switch (mapEntity.mob_animation)
            {
                case pMobAnimation.MOB_ANIM_STAND:
                    // A change is marked only on a real transition, so repeated states do not
                    // restart the scale animation.
                    if (_isSwelling)
                    {
                        _isSwelling = false;
                        _change = true;
                    }
                    break;
                case pMobAnimation.MOB_ANIM_SWELLING:
                    if (!_isSwelling)
                    {
                        _isSwelling = true;
                        _change = true;
                    }
                    break;
            }
            
            // Toggled only when the flag was sent and differs from the shell's current state.
            if (mapEntity.is_chargedSpecified && _shellGameObject.activeSelf != mapEntity.is_charged)
            {
                _shellGameObject.SetActive(mapEntity.is_charged);
            }
        }

        public override void UnityEventServiceOnUpdate()
        {
            if (_change)
            {
                Blinking(true);
                // Example: swelling at 0.2 per second with a 0.5 second frame adds 0.1, so a scale
                // of 1.25 becomes 1.35 and is clamped to 1.3.
                var x = Mathf.Clamp(this.GetLocalScale().x + Time.deltaTime * _swellingValuePerSecond * (_isSwelling ? 1 : -1), MinSwellingValue, MaxSwellingValue);
                this.SetLocalScale(x);
                // The clamp lands the value exactly on the limit, which ends the change and
                // restores the skin texture.
                if ((_isSwelling && Math.Abs(x - MaxSwellingValue) < float.Epsilon) || (!_isSwelling && Math.Abs(x - MinSwellingValue) < float.Epsilon))
                {
                    _change = false;
                    Blinking(false);
                }
            }

            AnimateChargedShell();
            base.UnityEventServiceOnUpdate();
        }
        #endregion

        #region Methods
        protected override void EnableRenderer(bool state)
        {
            // Remembered so SetColor can force white while hidden.
            _isVisible = state;

            // Showing restores the shaders cached in the constructor; hiding uses the invisibility
            // shader for both.
            OutlineShader = state ? _outlineShader : InvisibilityShader;
            DefaultShader = state ? _defaultShader : InvisibilityShader;

            if (!state)
            {
                ModelRenderer.material.shader = InvisibilityShader;
            }

            ShadowProjector.enabled = state;
        }

        private void AnimateChargedShell()
        {
            if (!_shellGameObject.activeSelf)
            {
                return;
            }

            // The offset grows by 0.005 on both axes per update call, scrolling the shell texture.
            _shellRenderer.material.mainTextureOffset += Vector2.one * ShellAnimationSpeed;
        }

        private void Blinking(bool state)
        {
            // While blinking, toggles happen at most once per 0.1 seconds; a call with false
            // always runs.
            if (state && Time.time - _lastBlinkingTime < BlinkPeriod)
            {
                return;
            }
            
            //Toggle mob material on and off
            ModelRenderer.material.mainTexture = state && ModelRenderer.material.mainTexture == _skinTexture ? null : _skinTexture;
            // With state false the skin texture is restored, so the model never stays blank once
            // swelling ends.
            _lastBlinkingTime = Time.time;
        }
        #endregion
    }
}
