/*
 * Extends INetworkProcessor with Send, a Sending flag and ActionSent.
 */
using System;

namespace Planet.Service.Network
{
    public interface INetworkWriter : INetworkProcessor
    {
        event Action<ProtoAction> ActionSent;

        bool Sending { get; }

        void Send(ProtoAction action);
    }
}
