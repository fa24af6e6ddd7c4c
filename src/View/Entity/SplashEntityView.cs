using UnityEngine;
using Uniject;
using Uniject.Impl;

using Planet.Model.Entity;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Service.Tools;

using protocol;

namespace Planet.View.Entity
{
    /// <summary>
    /// Thrown splash potion: the model is the potion item's own mesh, built with its metadata so
    /// it shows the potion's colour.
    /// </summary>
    public class SplashEntityView : ThrowableEntityView, ISplashEntityView
    {
        [Specify("Model")]
        private MeshFilter _modelFilter = null;
        [Specify("Model")]
        private MeshRenderer _modelRenderer = null;

        private readonly ISplashEntity _splashEntity;

        public SplashEntityView(
            [Resource("Prefabs/Entity/ThrowableEntity", Name = "SplashPotion", ScenePath = "Entities/ThrowableItems")] TestableGameObject obj,
            ISplashEntity splashEntity,
            IUnityEventService eventService,
            Model.Atlas.IAtlasResources atlasResources,
            IToolsService toolsService
            ) : base(obj, splashEntity, eventService, atlasResources, toolsService)
        {
            _splashEntity = splashEntity;
        }

        protected override string TextureName
        {
            get { return _splashEntity.Item.TextureName; }
        }

        /// <summary>
        /// The stack is set first, since the base reads the item's texture name.
        /// </summary>
        public void Initialize(ItemStack itemStack, pMapEntity mapEntity, IItemBuilder itemBuilder)
        {
            _splashEntity.ItemStack = itemStack;

            Initialize(mapEntity.entity_id, mapEntity.position, mapEntity);

            // A mesh of its own, because the built geometry and colours depend on the metadata.
            var mesh = new Mesh();
            itemStack.Item.BuildTool(itemBuilder, itemStack.ItemDamage, itemStack.RGB).ToMesh(mesh, _modelRenderer);
            _modelFilter.sharedMesh = mesh;
        }
    }
}
