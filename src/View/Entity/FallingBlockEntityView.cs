/*
 * View for a falling block. After base initialization it asks the model to build a mesh from the
 * entity metadata, shows it through the filter and renderer bound to "Model", and starts out
 * disabled. Visibility events from the checker feed the base movement logic until Release detaches
 * them before the base teardown.
 */
using UnityEngine;

using System.Collections.Generic;

using Uniject;
using Uniject.Impl;
using Uniject.Interface;

using Planet.Tools;
using Planet.Model.Entity;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    public class FallingBlockEntityView : MapEntityView, IFallingBlockEntityView
    {
        [Specify("Model")]
        private MeshFilter _modelFilter;
        [Specify("Model")]
        private MeshRenderer _modelRenderer;
        [Specify("Model")]
        private VisibilityChecker _visibilityChecker;

        private readonly IFallingBlockEntity _modelEntity;


        public FallingBlockEntityView
            (
                [Resource("Prefabs/Entity/FallingBlock", ScenePath = "Entities/FallingBlocks")] TestableGameObject obj,
                IFallingBlockEntity modelEntity,
                IUnityEventService unityEventService,
                IToolsService toolsService
            )
            : base(obj, modelEntity, unityEventService, toolsService)
        {
            _modelEntity = modelEntity;
        }


        public override void Initialize(long id, protocol.pMapPosition mapPosition, protocol.pMapEntity mapEntity)
        {
            base.Initialize(id, mapPosition, mapEntity);

            // The model configures the renderer and returns the mesh for the block held in
            // metadata; assigning sharedMesh uses that mesh directly rather than a per-instance
            // copy.
            Mesh mesh = _modelEntity.ReplaceBlockToEntity(_modelRenderer, mapEntity.metadata);
            _modelFilter.sharedMesh = mesh;

            _visibilityChecker.Visible += VisibilityCheckerOnVisible;
            _visibilityChecker.Invisible += VisibilityCheckerOnInvisible;

            // Starts disabled, so neither the model nor the per-frame movement runs until
            // something enables it, such as CheckVisibility.
            Enabled = false;
        }

        public override void SetColor(Color color)
        {
            _modelRenderer.material.color = color;
        }


        public override IList<IReleasable> Release()
        {
            // Detached before base.Release destroys the object, so the checker can no longer call
            // into this view.
            _visibilityChecker.Visible -= VisibilityCheckerOnVisible;
            _visibilityChecker.Invisible -= VisibilityCheckerOnInvisible;

            return base.Release();
        }

    }
}
