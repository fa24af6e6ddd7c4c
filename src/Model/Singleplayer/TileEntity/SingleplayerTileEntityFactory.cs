/*
 * Creates tile entities by name through the Ninject kernel. The name selects a named binding of
 * ISingleplayerTileEntity, and that binding decides which concrete class and instance lifetime are
 * returned.
 */
using System.Collections.Generic;
using Ninject;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.TileEntity
{
    public class SingleplayerTileEntityFactory : ISingleplayerTileEntityFactory
    {
        private readonly IKernel _kernel;

        public SingleplayerTileEntityFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public ISingleplayerTileEntity CreateTileEntity(string name)
        {
            return _kernel.Get<ISingleplayerTileEntity>(name);
        }

        public IList<IReleasable> Release()
        {
            return null;
        }
    }
}
