/*
 * Runs an action either at once or after a delay, queued through IThreadController on the main
 * thread or as a background task. Delayed actions use System.Timers timers kept in a locked list
 * so that StopAll can stop them. One-shot timers remove themselves when they fire, while repeating
 * ones stay in the list until StopAll.
 */
using System;
using System.Timers;
using Planet.Enums.Thread;
using System.Collections.Generic;

namespace Planet.Controller
{
    public class DelayedStartLauncher : IDelayedStartLauncher
    {
	    private readonly IThreadController _threadController;

        private readonly List<Timer> _timers = new List<Timer>();

		public DelayedStartLauncher(IThreadController threadController)	
		{
			_threadController = threadController;
		}

		public void PerformAction(Action action, long milliseconds = 0, bool inMainThread = true, bool repeat = false)
        {
			if (milliseconds > 0)
			{
				var timer = new Timer(milliseconds)
				{
					AutoReset = repeat
				};

                // Elapsed fires on a thread-pool thread, which is why every access to _timers
                // takes the lock.
                timer.Elapsed += (sender, args) =>
                {
                    if (!timer.AutoReset)
                    {
                        lock (_timers)
                        {
                            _timers.Remove(timer);
                        }
                    }

                    if (inMainThread)
				    {
				        _threadController.AddTaskToMainThread(action); 
                        return;
				    }

				    _threadController.AddTask(action, Priority.Normal, TaskType.Default, false);
                };

				timer.Start();

			    lock (_timers)
			    {
			        _timers.Add(timer);
			    }
			}
			else
			{
				// A delay of zero or less creates no timer and queues the action at once with
				// main-thread priority.
				_threadController.AddTask(action, Priority.MainThread, TaskType.Default, false);
			}
		}

        public void StopAll()
        {
            lock (_timers)
            {
                for (int i = 0; i < _timers.Count; i++)
                {
                    _timers[i].Stop();
                }

                _timers.Clear();
            }
        }
    }
}
