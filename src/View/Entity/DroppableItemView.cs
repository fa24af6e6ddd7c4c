/*
 * Shows an item lying on the map. The constructor stores the item set and tool model factory and
 * subscribes to the visibility checker. Initialize must then place the entity at a random yaw,
 * scale it and give it a mesh. Items listed in ToolCollection get a factory tool mesh textured
 * from the tool/armor atlas. Any other item gets a mesh built for this instance only. Release
 * destroys the materials and that per-instance mesh before handing over to the base Release.
 */
using Ninject;
using protocol;
using System;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Model.Options;
using Planet.Service.Tools;
using Planet.Tools;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    public class DroppableItemView : MapEntityView, IDroppableItemView
    {
        private readonly IDroppableItem _droppableItem;
        private readonly IItemSet _itemSet;
        private readonly IToolModelFactory _toolModelFactory;

        /// <summary>
        /// The item id and its ToolCollection type are kept so Release can tell a mesh built here
        /// (None) from a factory tool mesh.
        /// </summary>
        private int _droppableWeaponId;
        private ToolType _droppableToolType;

        /// <summary>
        /// Seeded from the current millisecond, so two views created within the same millisecond
        /// get the same rotation sequence.
        /// </summary>
        private readonly System.Random _random = new System.Random(DateTime.Now.Millisecond);

        [Specify("AnimationOffset/Model")]
        private MeshFilter _modelFilter;
        [Specify("AnimationOffset/Model")]
        private MeshRenderer _modelRenderer;
        [Specify("AnimationOffset")]
        private Animation _animation;
        [Specify("AnimationOffset/Model")]
        private GameObject _modelGameObject;
        [Specify("AnimationOffset/Model")]
        private VisibilityChecker _visibilityChecker;
        [Specify("BlobShadowProjector")]
        private GameObject _shadow;

        public DroppableItemView(
            [Resource("Prefabs/Entity/DroppableItem", Name = "DroppableItem", ScenePath = "Entities/DroppableItems")] TestableGameObject obj,
            IDroppableItem droppableItem,
            IItemSet itemSet,
            IToolModelFactory toolModelFactory,
            IUnityEventService unityEventService,
            IToolsService toolsService
        ) : base(obj, droppableItem, unityEventService, toolsService)
        {
            _droppableItem = droppableItem;
            _itemSet = itemSet;
            _toolModelFactory = toolModelFactory;
            _visibilityChecker.Visible += VisibilityCheckerOnVisible;
            _visibilityChecker.Invisible += VisibilityCheckerOnInvisible;
        }

        [Inject]
        public override IShadowView ShadowView { get; set; }

        public IDroppableItem DroppableItem
        {
            get { return _droppableItem; }
        }

        protected override GameObject BlobShadowProjector { get { return _shadow; } }


        public void EnableAnimation(bool enable)
        {
            // A missing Animation component makes this a no-op.
            if (_animation == null)
                return;

            _animation.enabled = enable;
        }

        public void Initialize(long id, ItemStack itemStack, pMapPosition mapPosition, IAtlasResources atlasResources, IItemBuilder itemBuilder, ISetupProtocolSettings setupProtocolSettings)
        {
            // Reciprocal of the minimum move interval, so 0.2 s gives 5. A zero setting gives
            // infinity rather than an exception.
            MinTimeBetweenMoveActionInverted = 1f/setupProtocolSettings.MinTimeBetweenMapEntityMoveEventInSeconds;
            _droppableItem.Id = id;
            _droppableItem.ItemStack = itemStack;
            _modelRenderer.gameObject.transform.localPosition = itemStack.Item.DroppableItemOffset;

            // Position comes from the server map position converted to world space, and
            // NextPosition starts at that same point.
            _droppableItem.SetPositionAndBounds(Chunk.ToWorldPosition(mapPosition));
            _droppableItem.SetServerPosition(mapPosition);
            NextPosition = _droppableItem.Position;

            Obj.Transform.Position = _droppableItem.Position;
            Obj.Transform.LocalScale = _droppableItem.Item.DroppableItemScale;
            // Random yaw in whole degrees from 0 to 179, because Next(180) excludes 180.
            Obj.Transform.LocalRotation = Quaternion.Euler(0,_random.Next(180),0);
            _droppableWeaponId = itemStack.Item.Id;
            // Ids missing from ToolCollection.Types count as ToolType.None and take the built-mesh
            // branch.
            _droppableToolType = ToolCollection.Types.ContainsKey(_droppableWeaponId)
                ? ToolCollection.Types[_droppableWeaponId]
                : ToolType.None;

            if (!_droppableToolType.Equals(ToolType.None))
            {
                // A tool id that is not an ItemTool in the item set throws, and IsInitialized
                // stays false.
                var item = _itemSet[_droppableWeaponId] as ItemTool;
                if (item == null)
                {
                    throw new Exception(string.Format("[DroppableItemView.Initialize]Item with id: {0} not found in ItemSet!!!", _droppableWeaponId));
                }
                // The atlas rect's min corner and size become the texture offset and scale, so the
                // atlas material shows only this tool's tile. Writing through .material gives the
                // renderer its own material copy.
                var rect = atlasResources.GetToolArmorTextureRect(item.TextureName);
                // The tool mesh comes from the factory for this tool type, and Release does not
                // destroy it.
                _modelFilter.mesh = _toolModelFactory[_droppableToolType];
                _modelRenderer.sharedMaterial = atlasResources.ToolArmorAtlas.Material;
                _modelRenderer.material.mainTextureOffset = new Vector2(rect.xMin, rect.yMin);
                _modelRenderer.material.mainTextureScale = new Vector2(rect.width, rect.height);
                _modelGameObject.transform.localPosition = item.DroppableItemOffset;
                _modelGameObject.transform.localRotation = Quaternion.Euler(item.DroppableItemCorrectionRotate);
                _modelFilter.gameObject.SetActive(true);
            }
            else
            {
                // Other items build geometry from their damage value and RGB into a new Mesh that
                // belongs to this view and is destroyed in Release.
                var mesh = _droppableItem.Item.BuildTool(itemBuilder, _droppableItem.ItemStack.ItemDamage,
                    _droppableItem.ItemStack.RGB);
                var tempMesh = new Mesh();

                mesh.ToMesh(tempMesh, _modelRenderer);

                _modelFilter.sharedMesh = tempMesh;
            }

            // The NotInvisibilityEffect flag is OR-ed in, so shadow conditions that are already
            // set are kept.
            IsInitialized = true;
            Enabled = false;
            CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInvisibilityEffect;
        }

        public override void SetColor(Color color)
        {
            // materials returns the renderer's own material instances, one per slot, so every
            // sub-mesh is tinted without changing the shared material.
            var mats = _modelRenderer.materials;
            for (var i = 0; i < mats.Length; i++)
            {
                mats[i].color = color;
            }
        }

        public override System.Collections.Generic.IList<Uniject.Interface.IReleasable> Release()
        {
            // Calling Release on an already destroyed view only logs an error, and the base
            // Release still runs.
            if (!IsDestroyed)
            {
                SLogger.Log(SLogger.LogComponents.Blocks, () => "DroppableItemView - Destroying id: " + DroppableItem.Id);
                // Material instances made through .material or .materials are not freed with the
                // renderer, so each one is destroyed here along with the shared material.
                for (int i = 0; i < _modelRenderer.materials.Length; i++)
                {
                    UnityEngine.Object.Destroy(_modelRenderer.materials[i]);
                }
                UnityEngine.Object.Destroy(_modelRenderer.sharedMaterial);
                // Only a mesh built in Initialize is destroyed; factory tool meshes are left
                // alone.
                if (_droppableToolType.Equals(ToolType.None) && _modelFilter.sharedMesh != null)
                {
                    UnityEngine.Object.Destroy(_modelFilter.sharedMesh);
                }
                // Both references are cleared so the filter and renderer no longer point at
                // destroyed objects.
                _modelFilter.sharedMesh = null;
                _modelRenderer.sharedMaterial = null;
            }
            else
            {
                SLogger.LogError("This shouldn't happen! [DroppableItemView.Release]");
            }

            return base.Release();
        }
    }
}
