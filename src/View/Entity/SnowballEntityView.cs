using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    public class SnowballEntityView : ThrowableEntityView, ISnowballEntityView
    {
        /// <summary>
        /// Atlas texture name the throwable base uses to skin the shared prefab as a snowball.
        /// </summary>
        private const string Texture = "snowball";

        public SnowballEntityView(
            [Resource("Prefabs/Entity/ThrowableEntity", Name = Texture, ScenePath = "Entities/ThrowableItems")] TestableGameObject obj,
            ISnowballEntity snowballEntity,
            IUnityEventService eventService,
            Model.Atlas.IAtlasResources atlasResources,
            IToolsService toolsService
            ) : base(obj, snowballEntity, eventService, atlasResources, toolsService)
        {
        }

        protected override string TextureName { get { return Texture; } }
    }
}
