/*
 * Renders a slime whose size and shell tint follow server data. Initialize passes the maturity to
 * the model and scales the body by it, and SetColor copies the body tint onto the shell while
 * keeping the shell's own alpha. A jump start and a finished move each play one half of the jump
 * animation, and Die also sets the weight of animator layer 1 to zero.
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
    public class SlimeMobView : MobEntityHierarchyView, ISlimeMobView
    {
        [Specify("Model/shell")]
        private SkinnedMeshRenderer _shellRenderer;

        private readonly ISlimeMob _slimeMob;

        /// <summary>
        /// Animator state hashes: JumpBegin plays when a jump starts, JumpEnd when the move
        /// completes.
        /// </summary>
        private readonly int _jumpBegin = Animator.StringToHash("JumpBegin");
        private readonly int _jumpEnd = Animator.StringToHash("JumpEnd");

        public SlimeMobView([Resource("Prefabs/Entity/Slime", Name = "Slime", ScenePath = "Entities/Mobs")] TestableGameObject obj,
            ISlimeMob slimeMapEntity,
            IUnityEventService unityEventService,
            IToolsService toolsService,
            IAtlasResources atlasResources)
            : base(obj, slimeMapEntity, unityEventService, toolsService, atlasResources)
        {
            _slimeMob = slimeMapEntity;
        }

        #region MobEntityHierarchyView methods

        public override void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);
            _slimeMob.Initialize(mapEntity.maturity);
            // Maturity 1 scales the model by 3 and maturity 2 by 5; any other value, 0 included,
            // scales it by 12.
            switch (mapEntity.maturity)
            {
                case 1:
                    ModelScale = Vector3.one * 3;
                    break;
                case 2:
                    ModelScale = Vector3.one * 5;
                    break;
                default:
                    ModelScale = Vector3.one * 12;
                    break;
            }
        }

        #endregion

        public override void SetColor(Color color)
        {
            base.SetColor(color);
            // Keeps the shell's alpha, so only the RGB of the tint carries over: a tint of
            // (1,0,0,1) on a shell with alpha 0.5 gives (1,0,0,0.5).
            color.a = _shellRenderer.material.color.a;
            _shellRenderer.material.color = color;
        }

        #region private methods

        protected override void JumpAnimation()
        {
            // A dead slime or an inactive animator does not start a jump.
            if (Mob.Dead || !Animator.isActiveAndEnabled)
	        {
		        return;
	        }
            Animator.Play(_jumpBegin);
        }

        /// <summary>
        /// Called when a move finishes; plays the landing half of the jump whenever the animator is
        /// active.
        /// </summary>
        protected override void OnMovementCompleted()
        {
            if (!Animator.isActiveAndEnabled)
	        {
		        return;
	        }
            Animator.Play(_jumpEnd);
        }

        #endregion

        public override void Die()
        {
            base.Die();
            // After the base death handling, layer 1 weight drops to 0, so that layer no longer
            // affects the pose.
            Animator.SetLayerWeight(1, 0);
        }
    }
}
