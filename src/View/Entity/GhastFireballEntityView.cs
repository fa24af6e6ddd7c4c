/*
 * Fireball view that reuses the throwable entity prefab and setup. It differs only in the texture
 * name "ghast_fireball", which is passed both to the prefab resource attribute and through
 * TextureName.
 */
using Uniject;
using Uniject.Impl;

using Planet.View.Entity;

namespace Planet.View.Entity
{
    public class GhastFireballEntityView : ThrowableEntityView, IGhastFireballEntityView
    {
        private const string Texture = "ghast_fireball";

        public GhastFireballEntityView
            (
                [Resource("Prefabs/Entity/ThrowableEntity", Name = Texture, ScenePath = "Entities/ThrowableItems")] TestableGameObject obj,
                Planet.Model.Entity.IGhastFireballEntity mapEntity,
                IUnityEventService eventService,
                Planet.Model.Atlas.IAtlasResources atlasResources,
                Planet.Service.Tools.IToolsService toolsService
            )
            : base(obj, mapEntity, eventService, atlasResources, toolsService)
        {
        }

        /// <summary>
        /// Returns the same constant used in the Resource attribute, so both lookups agree.
        /// </summary>
        protected override string TextureName
        {
            get { return Texture; }
        }
    }
}
