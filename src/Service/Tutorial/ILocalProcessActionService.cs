/*
 * Combines IProcessActionService with release, and adds a Sent event that carries a ProtoAction.
 */
using Planet.Service.Network;
using ProtoBuf;
using System;
using Uniject.Interface;

namespace Planet.Service.Tutorial
{
    public interface ILocalProcessActionService : IProcessActionService, IReleasable
    {
        event Action<ProtoAction> Sent;
    }
}
