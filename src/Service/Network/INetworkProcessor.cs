/*
 * Shared base of INetworkReader and INetworkWriter: a Stream arrives through SetStream.
 */
using System;
using System.IO;
using Uniject.Interface;

namespace Planet.Service.Network
{
    public interface INetworkProcessor : IReleasable
    {
        void Start();
        void Stop();
        void SetStream(Stream stream);
        event Action IOFailed;
    }
}
