using Ninject;
using Planet.Controller.Network;
using Planet.Enums;
using Uniject;

namespace Planet.Service.Network
{
    /// <summary>
    /// Makes a network service for each connection, of the kind the connection type names, and
    /// the ping controller that watches it.
    /// </summary>
    public class NetworkServiceFactory : Factory, INetworkServiceFactory
    {
        public NetworkServiceFactory(IKernel kernel) : base(kernel)
        {
        }

        public INetworkService CreateNetworkService(ConnectionType connectionType)
        {
            return Kernel.Get<INetworkService>(connectionType.ToString());
        }

        public IPingController CreatePingController()
        {
            return Kernel.Get<IPingController>();
        }
    }
}
