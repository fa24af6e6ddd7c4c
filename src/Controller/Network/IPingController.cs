/*
 * Starts and stops pinging, is told of user activity and received events, and raises
 * ConnectionLost.
 */
using System;
using Uniject.Interface;

namespace Planet.Controller.Network
{
    public interface IPingController : IReleasable
    {
        event Action ConnectionLost;
        void Start();
        void Stop();
        void UserActivity();
        void UpdateEventReceivedTime();
    }
}
