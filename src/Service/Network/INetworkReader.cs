/*
 * Adds one ProtoEvent event to INetworkProcessor.
 */
using System;
using Planet.Model.Network.Protobuf.Event;

namespace Planet.Service.Network
{
    public interface INetworkReader : INetworkProcessor
    {
        event Action<ProtoEvent> EventReceived;
    }
}
