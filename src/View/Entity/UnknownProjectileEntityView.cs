using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    /// <summary>
    /// Placeholder for projectiles this client cannot show; it flies like any thrown item and is
    /// drawn with the missing-texture picture.
    /// </summary>
    public class UnknownProjectileEntityView : ThrowableEntityView, IUnknownProjectileEntityView
    {
        /// <summary>
        /// The texture the game draws where it has no picture of its own.
        /// </summary>
        private const string Texture = "missing_block";

        public UnknownProjectileEntityView(
            [Resource("Prefabs/Entity/ThrowableEntity", Name = "UnknownProjectile", ScenePath = "Entities/ThrowableItems")] TestableGameObject obj,
            IUnknownProjectileEntity unknownProjectileEntity,
            IUnityEventService eventService,
            Model.Atlas.IAtlasResources atlasResources,
            IToolsService toolsService
            ) : base(obj, unknownProjectileEntity, eventService, atlasResources, toolsService)
        {
        }

        protected override string TextureName { get { return Texture; } }
    }
}
