/*
 * Pooled list-item factory for own-maps items, with no behavior beyond ListItemFactory.
 */
namespace Planet.View.Factory
{
    using Ninject;

    using Planet.View.OwnedRooms;

    internal class OwnMapsListItemsFactory: ListItemFactory<IOwnMapsListItem>
    {
        public OwnMapsListItemsFactory(IKernel kernel) : base(kernel)
        {
        }
    }
}
