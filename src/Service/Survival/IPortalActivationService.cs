/*
 * Activates a portal from one metadata byte, teleports, and reports remote portal status through a
 * bool event.
 */
using System;
using Uniject.Interface;

namespace Planet.Service.Survival
{
    public interface IPortalActivationService : IReleasable
    {
        event Action<bool> RemotePortalStatusEvent;

        void ActivatePortal(byte metaData);

        void TeleportToDirection();
    }
}
