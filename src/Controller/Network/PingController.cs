/*
 * Keeps a connection alive with a one-second System.Timers.Timer, whose Elapsed handler runs on a
 * pool thread. Each tick sends a ping when the configured ping interval has passed. When
 * UpdateEventReceivedTime has recorded no event within the keep-alive timeout, it logs an error,
 * stops the timer and raises ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Uniject.Interface;
using Timer = System.Timers.Timer;

namespace Planet.Controller.Network
{
    public class PingController : IPingController
    {
        private const int TimerPeriod = 1000;
        private readonly IProcessActionService _processActionService;
        private readonly IToolsService _toolsService;
        private readonly Timer _timer = new Timer {Interval = TimerPeriod};
        private long _lastEventReceivedTime;
        private long _lastPingSendTime;
        private bool _isUserActive;
        private long _lastUserActivityTime;

        public PingController(IProcessActionService processActionService, IToolsService toolsService)
        {
            _processActionService = processActionService;
            _toolsService = toolsService;

            _timer.Elapsed += TimerElapsed;
        }

        public event Action ConnectionLost;

        public void Start()
        {
            // Both times are reset here so the first timeout and the first ping interval count
            // from Start, not from construction.
            _lastPingSendTime = DateTime.Now.Ticks;
            _lastEventReceivedTime = DateTime.Now.Ticks;
            _timer.Start();
        }
        public void Stop()
        {
            _timer.Stop();
        }
        public void UserActivity()
        {
            _isUserActive = true;
            _lastUserActivityTime = DateTime.Now.Ticks;
        }

        private void CheckPing()
        {
            if (_isUserActive)
            {
                // Activity lapses one minute (600,000,000 ticks) after the last UserActivity call.
                if (DateTime.Now.Ticks - _lastUserActivityTime > TimeSpan.TicksPerMinute)
                {
                    _isUserActive = false;
                }
            }
            // For example, with a timeout of 30 s, 31 s without an event gives a difference above
            // 300,000,000 ticks, and the connection is treated as lost.
            if (DateTime.Now.Ticks - _lastEventReceivedTime > _toolsService.SetupProtocolSettings.KeepAliveTimeoutInTicks)
            {
                SLogger.LogError(SLogger.LogComponents.Network, "Keep alive timeout!!!");
                Stop();
                OnConnectionLost();
            }
            if (DateTime.Now.Ticks - _lastPingSendTime > _toolsService.SetupProtocolSettings.PingIntervalInTicks)
            {
                Ping();
            }
        }

        private void OnConnectionLost()
        {
            // Copying the delegate to a local keeps a subscriber removed between the null check
            // and the call from making it null, which matters because the timer raises this on a
            // pool thread.
            Action handler = ConnectionLost;
            if (handler != null)
            {
                handler();
            }
        }

        public void UpdateEventReceivedTime()
        {
            _lastEventReceivedTime = DateTime.Now.Ticks;
        }

        private void Ping()
        {
            _lastPingSendTime = DateTime.Now.Ticks;
            _processActionService.PingAction(_isUserActive);
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            CheckPing();
        }

        public IList<IReleasable> Release()
        {
            Stop();
            ConnectionLost = null;
            _timer.Elapsed -= TimerElapsed;
            return null;
        }
    }
}
