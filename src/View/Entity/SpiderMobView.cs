/*
 * Renders a spider that can turn invisible. The constructor loads its masked-tint opaque and
 * outline shaders and hands them to the base class as its default and outline shaders.
 * EnableRenderer replaces both with a transparent shader while hidden, forces it onto the
 * material, and toggles the shadow projector. SetColor applies the tint only while the spider is
 * visible and uses white otherwise.
 */
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Model.Entity;
using Planet.Model.Atlas;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    public class SpiderMobView : MobEntityHierarchyView, ISpiderMobView
    {

        #region constants

        private const string DefaultShaderPath = "Custom/Masked Tint/Opaque";
        private const string OutlineShaderPath = "Custom/Masked Tint/Outline";

        #endregion

        private readonly Shader _defaultShader;
        private readonly Shader _outlineShader;
        /// <summary>
        /// Loaded on first use through InvisibilityShader and cached there.
        /// </summary>
        private Shader _invisibilityShader;

        /// <summary>
        /// Last state passed to EnableRenderer; it starts false, so SetColor writes white until the
        /// first call.
        /// </summary>
        private bool _isVisible;

        public SpiderMobView([Resource("Prefabs/Entity/Spider", Name = "Spider", ScenePath = "Entities/Mobs")] TestableGameObject obj,
            ISpiderMob spiderMapEntity,
            IUnityEventService eventService,
            IToolsService toolsService,
            IAtlasResources atlasResources)
            : base(obj, spiderMapEntity, eventService, toolsService, atlasResources)
        {
            // The fields keep the visible-state shaders, so EnableRenderer can restore the base
            // properties after invisibility has replaced them.
            DefaultShader = _defaultShader = Shader.Find(DefaultShaderPath);
            OutlineShader = _outlineShader = Shader.Find(OutlineShaderPath);
        }

        #region properties

        protected override string TextureName
        {
            get { return "Spider"; }
        }

        protected override int MaxSkinIndex
        {
            get { return 2; }
        }

        private Shader InvisibilityShader
        {
            // Shader.Find runs again until it returns a shader; a null result is not cached.
            get { return _invisibilityShader ?? (_invisibilityShader = Shader.Find("Custom/UnlitAlphaTransparent2Faces")); }
        }

        #endregion

        #region MobEntityHierarchyView methods

        public override void SetColor(Color color)
        {
            // Replaces the base tint rather than adding to it, and is white while invisible.
            ModelRenderer.material.color = _isVisible ? color : Color.white;
        }

        #endregion

        #region private methods

        protected override void EnableRenderer(bool state)
        {
            _isVisible = state;
            // Because the base shader properties themselves are swapped, a highlight change made
            // while hidden also gets the invisible shader.
            OutlineShader = state ? _outlineShader : InvisibilityShader;
            DefaultShader = state ? _defaultShader : InvisibilityShader;

            // Only hiding forces the shader onto the material here.
            if (!state)
            {
                ModelRenderer.material.shader = InvisibilityShader;
            }
         
            ShadowProjector.enabled = state;
        }

        #endregion
    }

}
