/*
 * Shows an egg as a throwable entity. It uses the generic ThrowableEntity prefab and the
 * ThrowableEntityView behaviour, and only supplies the atlas texture name egg through the
 * TextureName override.
 */
using Planet.Model.Entity;
using Planet.Service.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Entity
{
    public class EggEntityView : ThrowableEntityView, IEggEntityView
    {
        private const string Texture = "egg";

        public EggEntityView(
            [Resource("Prefabs/Entity/ThrowableEntity", Name = "egg", ScenePath = "Entities/ThrowableItems")] TestableGameObject obj,
            IEggEntity eggEntity,
            IUnityEventService eventService,
            Model.Atlas.IAtlasResources atlasResources,
            IToolsService toolsService
            ) : base(obj, eggEntity, eventService, atlasResources, toolsService)
        {
        }

        protected override string TextureName { get { return Texture; } }
    }
}
