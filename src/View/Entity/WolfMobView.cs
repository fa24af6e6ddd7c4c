/*
 * Renders a tamable wolf whose tail pose and collar reflect its taming state. After each entity
 * update, and each time it becomes visible again, a wolf that is not wild gets its animator tail
 * state set to Tamed and its collar shown. The collar also follows the tint and highlight changes
 * made to the main model.
 */
using Planet.Enums;
using Planet.Model.Entity;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Service.Tools;
using protocol;
using Planet.Model.Atlas;

namespace Planet.View.Entity
{
    public class WolfMobView : TamableMobEntityView, IWolfMobView
    {
        /// <summary>
        /// Animator integer parameter, set from TailState values.
        /// </summary>
        private const string TailStateStr = "TailState";

        /// <summary>
        /// Shown once the wolf is no longer wild; nothing in this class hides it again.
        /// </summary>
        [Specify("Model/wolf_control/body_control/body_bone/neck_bone/collar")]
        private MeshRenderer _collarRenderer;

        private readonly IWolfMob _wolf;

        public WolfMobView([Resource("Prefabs/Entity/Wolf", Name = "Wolf", ScenePath = "Entities/Mobs")] TestableGameObject obj,
            IWolfMob wolfMob,
            IUnityEventService eventService,
            IToolsService toolsService,
            IAtlasResources atlasResources)
            : base(obj, wolfMob, eventService, toolsService, atlasResources)
        {
            _wolf = wolfMob;
        }

        #region properties

        protected override string TextureName
        {
            get { return "Wolf"; }
        }

        protected override int MaxSkinIndex
        {
            get { return 1; }
        }

        #endregion

        #region TamableMobEntityView methods

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            // Skips a wild wolf, an inactive animator or a tail already at Tamed; any taming state
            // other than Wild counts as tamed.
            if (_wolf.TamingState == TamingState.Wild || !Animator.isActiveAndEnabled ||
                Animator.GetInteger(TailStateStr) == (int) TailState.Tamed)
            {
                return;
            }

            // Tamed is 2, because the enum values are implicit and start at 0.
            Animator.SetInteger(TailStateStr, (int) TailState.Tamed);
            _collarRenderer.gameObject.SetActive(true);
        }

        protected override void VisibilityCheckerOnVisible()
        {
            base.VisibilityCheckerOnVisible();
            // Reapplies the tail pose lost while the animator was off-screen, and shows the collar
            // for tamed wolves.
            int tailState = _wolf.TamingState == TamingState.Wild ? (int) TailState.Wild : (int) TailState.Tamed;
            Animator.SetInteger(TailStateStr, tailState);
            if (tailState == (int) TailState.Tamed)
            {
                _collarRenderer.gameObject.SetActive(true);
            }
        }

        #endregion

        public override void SetColor(Color color)
        {
            base.SetColor(color);
            // The collar takes the full tint, alpha included.
            _collarRenderer.material.color = color;
        }

        public override void SetHighlight(bool state, float size)
        {
            base.SetHighlight(state, size);

            // Same shader swap as the base model, applied to the collar.
            _collarRenderer.material.shader = state ? OutlineShader : DefaultShader;

            if (state && _collarRenderer.material.HasProperty(OutlineWidth))
            {
                _collarRenderer.material.SetFloat(OutlineWidth, size);
            }
        }

        #region Nested types

        /// <summary>
        /// Declaration order fixes the values 0, 1 and 2 that the animator parameter receives.
        /// </summary>
        private enum TailState
        {
            Wild,
            Hostile,
            Tamed
        }

        #endregion
    }
}
