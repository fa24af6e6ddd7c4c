/*
 * Builds an INetworkService for a ConnectionType, and builds IPingController instances.
 */
using Planet.Controller.Network;
using Planet.Enums;
using Uniject;

namespace Planet.Service.Network
{
    public interface INetworkServiceFactory : IFactory
    {
        INetworkService CreateNetworkService(ConnectionType connectionType);
        IPingController CreatePingController();
    }
}
