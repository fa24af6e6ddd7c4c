using System;
using System.Collections.Generic;
using Planet.Service.Map;
using Planet.Service.Network;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Survival
{
    /// <summary>
    /// Portals lead to another place of the world in the direction the portal block's metadata
    /// names. Activating a portal asks whether its far end is available; the answer is passed
    /// on, and a teleport then goes the way of the last portal activated.
    /// </summary>
    public class PortalActivationService : IPortalActivationService
    {
        private readonly IProcessActionService _processActionService;
        private readonly IProcessEventService _processEventService;
        private readonly ITeleportService _teleportService;

        private pDirection _direction;

        public PortalActivationService(IProcessActionService processActionService,
            IProcessEventService processEventService, ITeleportService teleportService)
        {
            _processActionService = processActionService;
            _processEventService = processEventService;
            _teleportService = teleportService;
            _processEventService.PortalStatusEvent += ProcessEventServiceOnPortalStatusEvent;
        }

        public event Action<bool> RemotePortalStatusEvent;

        public void ActivatePortal(byte metaData)
        {
            _direction = (pDirection) metaData;
            _processActionService.GetPortalStatusAction(_direction);
        }

        public void TeleportToDirection()
        {
            _teleportService.TeleportToDirection(_direction);
        }

        public IList<IReleasable> Release()
        {
            _processEventService.PortalStatusEvent -= ProcessEventServiceOnPortalStatusEvent;
            RemotePortalStatusEvent = null;
            return null;
        }

        private void ProcessEventServiceOnPortalStatusEvent(bool isAvailable)
        {
            Action<bool> handler = RemotePortalStatusEvent;
            if (handler != null)
            {
                handler(isAvailable);
            }
        }
    }
}
