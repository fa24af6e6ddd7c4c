/*
 * Watches connection health during a benchmark run with a one-second System.Timers.Timer, whose
 * Elapsed handler runs on a pool thread. Each check sends a ping once the configured ping interval
 * has passed. It stops the timer and raises ConnectionLost when the benchmark reports that it
 * finished, or, after the benchmark has finished, when no event arrived within the keep-alive
 * timeout. UserActivity and UpdateEventReceivedTime feed the timestamps the check compares, and
 * Start resets the send and receive times so the first intervals count from Start.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Planet.Service.Benchmark;
using Planet.Service.Network;
using Planet.Service.Tools;
using Planet.Tools;
using Uniject.Interface;
using Timer = System.Timers.Timer;

namespace Planet.Controller.Network
{
    public class BenchmarkPingController : IPingController
    {
        private const int TimerPeriod = 1000;
        private readonly IProcessActionService _processActionService;
        private readonly IToolsService _toolsService;
        private readonly Timer _timer = new Timer {Interval = TimerPeriod};
        private IBenchmark _benchmark;
        private bool _isUserActive;
        private long _lastEventReceivedTime;
        private long _lastPingSendTime;
        private long _lastUserActivityTime;
        private bool _isNeedDisconnect;
        

        public BenchmarkPingController(IProcessActionService processActionService, IToolsService toolsService, IBenchmark benchmark)
        {
            _processActionService = processActionService;
            _toolsService = toolsService;
            this._timer.Elapsed += TimerElapsed;
            this._benchmark = benchmark;
            this._benchmark.BenchmarkFinish += BenchmarkOnBenchmarkFinish;
        }

        void BenchmarkOnBenchmarkFinish()
        {
            // The flag forces a disconnect in the check below even if the keep-alive window has
            // not run out. The check clears it, so the loss is reported once.
            _isNeedDisconnect = true;
            CheckPing();
        }

        public event Action ConnectionLost;

        public void Start()
        {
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
        public void UpdateEventReceivedTime()
        {
            _lastEventReceivedTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Unhooks both event sources and drops all ConnectionLost subscribers. It returns null
        /// rather than a list.
        /// </summary>
        public IList<IReleasable> Release()
        {
            _benchmark.BenchmarkFinish -= BenchmarkOnBenchmarkFinish;
            _timer.Elapsed -= TimerElapsed;
            Stop();
            ConnectionLost = null;
            return null;
        }
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            CheckPing();
        }
        private void CheckPing()
        {
            if (_isUserActive)
            {
                // Activity counts for one minute (TimeSpan.TicksPerMinute, 600,000,000 ticks of
                // 100 ns) after the last UserActivity call, and the flag is sent with every ping.
                if (DateTime.Now.Ticks - _lastUserActivityTime > TimeSpan.TicksPerMinute)
                {
                    _isUserActive = false;
                }
            }
            if (_isNeedDisconnect || (_benchmark.IsFinish && DateTime.Now.Ticks - _lastEventReceivedTime > _toolsService.SetupProtocolSettings.KeepAliveTimeoutInTicks))
            {
                _isNeedDisconnect = false;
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
            Action handler = ConnectionLost;
            if (handler != null)
            {
                handler();
            }
        }

        private void Ping()
        {
            _lastPingSendTime = DateTime.Now.Ticks;
            _processActionService.PingAction(_isUserActive);
        }
    }
}
