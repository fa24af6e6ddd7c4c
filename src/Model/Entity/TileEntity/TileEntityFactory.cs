/*
 * Creates tile entities by resolving the matching interface from the Ninject kernel, so the
 * concrete class and its lifetime follow the kernel bindings.
 */
using System;
using Ninject;
using protocol;

namespace Planet.Model.Entity.TileEntity
{
    public class TileEntityFactory : ITileEntityFactory
    {
        private readonly IKernel _kernel;

        public TileEntityFactory(IKernel kernel)
        {
            _kernel = kernel;
        }
        
        /// <summary>
        /// Only chest, furnace and brewing are supported; any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ITileEntity CreateTileEntity(pBlockEntityType type)
        {
            switch (type)
            {
                case pBlockEntityType.CHEST:
                    return _kernel.Get<IChestTileEntity>();
                case pBlockEntityType.FURNACE:
                    return _kernel.Get<IFurnaceTileEntity>();
                case pBlockEntityType.BREWING:
                    return _kernel.Get<IBrewingTileEntity>();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Has no message-type switch, because private chests are filled through their own
        /// Initialize.
        /// </summary>
        public IPrivateChestTileEntity CreatePrivateChestTileEntity()
        {
            return _kernel.Get<IPrivateChestTileEntity>();
        }
    }
}
