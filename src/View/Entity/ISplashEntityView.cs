/*
 * Adds an Initialize overload taking an item stack, a protocol entity and an item builder;
 * implementers must still provide the inherited IMapEntityView.Initialize.
 */
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using protocol;

namespace Planet.View.Entity
{
    public interface ISplashEntityView : IThrowableEntityView
    {
        void Initialize(ItemStack itemStack, pMapEntity mapEntity, IItemBuilder itemBuilder);
    }
}
