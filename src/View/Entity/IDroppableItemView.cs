/*
 * A map entity view for a dropped item, with an animation toggle and an Initialize method.
 */
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map.Item;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Options;
using protocol;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Entity
{
    public interface IDroppableItemView : IMapEntityView
    {
        IDroppableItem DroppableItem { get; }

        void EnableAnimation(bool enable);

        /// <summary>
        /// Takes the id, item stack and protocol map position together with the atlas resources,
        /// item builder and protocol settings.
        /// </summary>
        void Initialize(long id, ItemStack itemStack, pMapPosition mapPosition, IAtlasResources atlasResources,
            IItemBuilder itemBuilder, ISetupProtocolSettings setupProtocolSettings);
    }
}
