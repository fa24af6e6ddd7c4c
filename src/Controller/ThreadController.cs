/*
 * Runs work either on a fixed set of background worker threads or on the main thread during
 * Unity's Update. Worker tasks go into one TaskBalancer with three weighted slots. Idle workers
 * wait in a pool, and each worker, on finishing a task, either pulls the next one itself through
 * StartTask or returns to the pool. Main-thread tasks go into a second balancer, which the Update
 * handler drains within a per-frame time budget. Destroy stops accepting tasks, clears the queues
 * and stops the workers.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Planet.Enums.Thread;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Priority = Planet.Enums.Thread.Priority;

namespace Planet.Controller
{
    public class ThreadController : TestableComponent, IThreadController
    {
        private const ThreadPriority WorkingThreadPriority = ThreadPriority.Normal;

        private readonly Thread _mainThread;
        private readonly TaskBalancer _mainThreadTaskBalancer;
        private readonly ThreadProcess[] _threads;
        private readonly TaskBalancer _workerThreadsTaskBalancer;
        /// <summary>
        /// Holds idle workers only; a worker is taken out while it runs a task and put back when it
        /// finds no task.
        /// </summary>
        private readonly ConcurrentQueue<ThreadProcess> _threadPool = new ConcurrentQueue<ThreadProcess>();
        
        /// <summary>
        /// Serialises StartTask, which is called from caller threads and from worker threads and
        /// reads the balancer's shared iterators.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly Stopwatch _timeout = new Stopwatch();
        private bool _isTerminated;
        /// <summary>
        /// Per-frame budget in milliseconds for main-thread tasks. It is checked before each task,
        /// so one long task can overrun it.
        /// </summary>
        public long MilisecondsPerFrame = 25;

        public ThreadController([Specify(Path = "Scripts")] TestableGameObject obj,
            IUnityEventService eventService)
            : base(obj)
        {
            eventService.Update += EventServiceOnUpdate;
            _mainThread = Thread.CurrentThread;

            // Leaves two cores free and keeps at least one worker: 8 cores give 6 workers, and 2
            // or fewer give 1.
            var threadCount = MathU.Max(1, SystemInfo.processorCount - 2);
            _threads = new ThreadProcess[threadCount];

            for (var i = 0; i < _threads.Length; i++)
            {
                _threads[i] = new ThreadProcess(WorkingThreadPriority, true);
                // When a worker finishes a task it calls StartTask with itself, so it picks up
                // queued work without going back through the pool.
                _threads[i].Complete += StartTask;
                _threadPool.Enqueue(_threads[i]);
            }
            
            // Two MainThread slots, each taking one task per pass, so normal tasks in slot 0 and
            // EnemyActivity tasks in slot 1 alternate when both are queued.
            _mainThreadTaskBalancer = new TaskBalancer(Priority.MainThread, Priority.MainThread);
            _workerThreadsTaskBalancer = new TaskBalancer(Priority.Highest, Priority.High, Priority.Normal);
        }

        public int WorkerThreads => _threads.Length;

        public bool IsMainThread => Thread.CurrentThread == _mainThread;
        
        public int TasksCount => _workerThreadsTaskBalancer.TaskCount;

        public void AddTask(Action task, Priority priority = Priority.Normal, TaskType type = TaskType.Default, bool immediate = false)
        {
            // After Destroy, new tasks are dropped without notice.
            if (_isTerminated)
                return;

            var input = new InputTask
            {
                Task = task,
                Type = type
            };

            if (priority == Priority.MainThread)
            {
                if (immediate)
                {
                    // Immediate main-thread work that arrives on the main thread runs inline,
                    // before AddTask returns.
                    if(IsMainThread)
                        task();
                    else
                        _mainThreadTaskBalancer.AddImmediateTask(input);
                }
                else
                {
                    var index = type == TaskType.EnemyActivity ? 1 : 0;
                    _mainThreadTaskBalancer.AddTask(input, index);
                }
            }

            else
            {
                if (immediate)
                    _workerThreadsTaskBalancer.AddImmediateTask(input);
                else
                    _workerThreadsTaskBalancer.AddTask(input, (int)priority);
                
                // Passing null asks for any idle worker; if none is free, the task waits until a
                // busy worker completes and pulls it.
                StartTask(null);
            }
        }

        public void AddTaskToMainThread(Action task, bool immediate = false, TaskType taskType = TaskType.Default)
        {
            if (_isTerminated)
                return;

            // On the main thread the task runs at once, whether or not immediate is set.
            if (IsMainThread)
            {
                task();
                return;
            }

            var input = new InputTask
            {
                Task = task,
                Type = taskType
            };

            if (immediate)
            {
                _mainThreadTaskBalancer.AddImmediateTask(input);
            }
            else
            {
                var index = taskType == TaskType.EnemyActivity ? 1 : 0;
                _mainThreadTaskBalancer.AddTask(input, index);
            }
        }

        public void Clear()
        {
            _mainThreadTaskBalancer.Clear();
            _workerThreadsTaskBalancer.Clear();
        }

        public void Clear(TaskType type)
        {
            _mainThreadTaskBalancer.Clear(type);
            _workerThreadsTaskBalancer.Clear(type);
        }

        /// <summary>
        /// Complete is unhooked before Stop, so a worker still running its task does not pull
        /// another one; Stop's signal then lets its loop exit.
        /// </summary>
        public void Destroy()
        {
            _isTerminated = true;
            
            Clear();

            for (var i = 0; i < _threads.Length; i++)
            {
                _threads[i].Complete -= StartTask;
                _threads[i].Stop();
            }
        }

        public int TasksCountByPriority(Priority priority)
        {
            return _workerThreadsTaskBalancer.TasksCountByPriority((int)priority);
        }

        public int TasksCountByPriority(int priorityIndex, bool mainThread = false)
        {
            return mainThread
                ? _mainThreadTaskBalancer.TasksCountByPriority(priorityIndex)
                : _workerThreadsTaskBalancer.TasksCountByPriority(priorityIndex);
        }

        private void StartTask(ThreadProcess thread)
        {
            lock (_lockObject)
            {
                // A null thread means a caller wants any idle worker; when none is idle, the task
                // stays queued.
                if (thread == null && !_threadPool.TryDequeue(out thread))
                    return;

                var task = _workerThreadsTaskBalancer.GetTask();
                if (task != null)
                    thread.Run(task);
                else
                    _threadPool.Enqueue(thread);
            }
        }

        /// <summary>
        /// Runs on every Update while the component is enabled, executing main-thread tasks until
        /// the queue is empty or MilisecondsPerFrame has elapsed. An exception is logged and the
        /// loop continues with the next task.
        /// </summary>
        private void EventServiceOnUpdate()
        {
            if (!Enabled) 
                return;
            
            _timeout.Start();

            while (_timeout.ElapsedMilliseconds < MilisecondsPerFrame)
            {
                var action = _mainThreadTaskBalancer.GetTask();
                if(action == null)
                    break;

                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    SLogger.LogException(new Exception("ThreadProcessor task exception", ex));
                }
            }

            // Reset zeroes the stopwatch, so each frame measures its budget from zero.
            _timeout.Reset();
        }

        /// <summary>
        /// A default InputTask has a null Task, which the balancers treat as no task.
        /// </summary>
        public struct InputTask
        {
            public Action Task;
            public TaskType Type;
        }

        private class ThreadProcess
        {
            /// <summary>
            /// The event resets automatically, so each Set wakes the worker once; a Set made before
            /// the worker reaches WaitOne is kept and not lost.
            /// </summary>
            private readonly AutoResetEvent _inputPresent;
            private bool _isTerminated;

            private Action _task;

            public ThreadProcess(ThreadPriority priority, bool isBackground)
            {
                _inputPresent = new AutoResetEvent(false);
                new Thread(WorkerThread)
                {
                    Priority = priority,
                    IsBackground = isBackground
                }.Start();
            }

            public event Action<ThreadProcess> Complete;

            /// <summary>
            /// _task is written before the signal, so the worker finds it when it wakes.
            /// </summary>
            public void Run(Action task)
            {
                _task = task;
                _inputPresent.Set();
            }

            public void Stop()
            {
                _isTerminated = true;
                _inputPresent.Set();
            }

            private void OnComplete()
            {
                // Copying the delegate first means an unsubscribe between the null check and the
                // call cannot leave a null handler to invoke.
                var handler = Complete;
                if (handler != null)
                    handler(this);
            }

            /// <summary>
            /// Waits for the first Run or Stop before entering the loop. Inside the loop, Complete
            /// may call Run on this same thread; the event is then already set, so the next WaitOne
            /// returns at once with the new task.
            /// </summary>
            private void WorkerThread()
            {
                _inputPresent.WaitOne();
                if (_isTerminated)
                    return;

                while (true)
                {
                    try
                    {
                        _task();
                        _task = null;
                    }
                    catch (Exception ex)
                    {
                        SLogger.LogError("ThreadProcessor task exception: " + ex);
                    }

                    OnComplete();
                    _inputPresent.WaitOne();

                    if (_isTerminated)
                        return;
                }
            }
        }
    }
}
