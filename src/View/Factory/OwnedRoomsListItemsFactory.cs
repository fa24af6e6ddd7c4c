/*
 * Pooled list-item factory for owned-rooms items, adding nothing to ListItemFactory.
 */
namespace Planet.View.Factory
{
    using Ninject;

    using Planet.View.OwnedRooms;

    internal class OwnedRoomsListItemsFactory: ListItemFactory<IOwnedRoomsListItem>
    {
        public OwnedRoomsListItemsFactory(IKernel kernel) : base(kernel)
        {
        }
    }
}
