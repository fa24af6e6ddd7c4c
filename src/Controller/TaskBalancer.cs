/*
 * Holds queued tasks in one immediate queue plus one weighted queue per priority, and hands them
 * out one at a time through GetTask. Immediate tasks are served first; otherwise a long-lived
 * iterator walks the priority queues in sorted order, taking up to a fixed number of tasks from
 * each per pass. Both iterators keep their position between GetTask calls, so one pass spans many
 * calls. A null from GetTask means nothing was found, and because the iterators carry shared
 * state, concurrent GetTask calls need outside locking.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Planet.Enums.Thread;
using UnityEngine;
using Priority = Planet.Enums.Thread.Priority;
using SLogger = Planet.Tools.SLogger;

namespace Planet.Controller
{
    public class TaskBalancer
    {
        /// <summary>
        /// Number of tasks each priority may yield in one pass; filled by the static constructor.
        /// </summary>
        private static readonly Dictionary<Priority, int> PriorityToTasksCount;
        private readonly ConcurrentQueue<ThreadController.InputTask> _immediateTaskQueue;
        private readonly IEnumerator<Action> _immediateTaskIterator;
        private readonly IEnumerator<Action> _taskBalancerIterator;
        private readonly PriorityQueue[] _taskQueues;

        public TaskBalancer(params Priority[] priorities)
        {
            _immediateTaskQueue = new ConcurrentQueue<ThreadController.InputTask>();

            // Sorting fixes the queue index for each priority, so the int passed to AddTask and
            // TasksCountByPriority is a position in this sorted array.
            Array.Sort(priorities);
            _taskQueues = new PriorityQueue[priorities.Length];
            for (var i = 0; i < priorities.Length; i++)
            {
                // A priority missing from the weight table only logs an error, and its slot keeps
                // its default value.
                if (PriorityToTasksCount.ContainsKey(priorities[i]))
                {
                    _taskQueues[i] = new PriorityQueue
                    {
                        TasksCountPerIteration = PriorityToTasksCount[priorities[i]],
                        Queue = new ConcurrentQueue<ThreadController.InputTask>()
                    };
                }
                else
                {
                    SLogger.LogError("You have to add new item to TaskBalancer.PriorityToTasksCount dictionary for priority: " + priorities[i]);
                }
            }

            // The iterators are created once and reused, which lets a weighted pass resume where
            // the previous GetTask left off.
            _immediateTaskIterator = ImmediateTaskIterator();
            _taskBalancerIterator = TaskBalancerIterator();
        }
        
        static TaskBalancer()
        {
            PriorityToTasksCount = new Dictionary<Priority, int>
            {
                {Priority.Highest, 3},
                {Priority.High, 2},
                {Priority.Normal, 1},
                {Priority.MainThread, 1}
            };
        }
        
        public int TaskCount
        {
            get
            {
                var count = 0;

                for (var i = 0; i < _taskQueues.Length; i++)
                {
                    count += _taskQueues[i].Queue.Count;
                }

                return count + _immediateTaskQueue.Count;
            }
        }

        public void AddImmediateTask(ThreadController.InputTask task)
        {
            _immediateTaskQueue.Enqueue(task);
        }

        public void AddTask(ThreadController.InputTask task, int priority)
        {
            // Out-of-range indices are clamped rather than rejected: with three queues, -1 goes to
            // slot 0 and 7 goes to slot 2.
            priority = ClampPriority(priority);
            _taskQueues[priority].Queue.Enqueue(task);
        }

        /// <summary>
        /// Swaps in fresh queues instead of draining them, and the immediate queue is kept. The
        /// balancer iterator copies each slot before draining it, so a swapped queue is seen from
        /// that slot's next visit.
        /// </summary>
        public void Clear()
        {
            for (var i = 0; i < _taskQueues.Length; i++)
            {
                _taskQueues[i].Queue = new ConcurrentQueue<ThreadController.InputTask>();
            }
        }

        /// <summary>
        /// Removes queued tasks whose Type shares any flag bit with type; immediate tasks are left
        /// in place.
        /// </summary>
        public void Clear(TaskType type)
        {
            for (var i = 0; i < _taskQueues.Length; i++)
            {
                var taskQueue = _taskQueues[i].Queue;
                RemoveTaskTypes(ref taskQueue, type);
            }
        }

        public Action GetTask()
        {
            // An empty immediate queue yields null, which sends the call on to the weighted
            // queues.
            _immediateTaskIterator.MoveNext();
            if (_immediateTaskIterator.Current != null)
                return _immediateTaskIterator.Current;

            _taskBalancerIterator.MoveNext();
            if (_taskBalancerIterator.Current != null)
                return _taskBalancerIterator.Current;
            
            return null;
        }

        public int TasksCountByPriority(int priority)
        {
            priority = ClampPriority(priority);
            return _taskQueues[priority].Queue.Count;
        }

        private int ClampPriority(int priority)
        {
            return MathU.Clamp(priority, 0, _taskQueues.Length - 1);
        }

        private IEnumerator<Action> ImmediateTaskIterator()
        {
            while (true)
            {
                // When the queue is empty, TryDequeue leaves task as the default struct, whose
                // Task is null; that null is the signal GetTask checks for.
                _immediateTaskQueue.TryDequeue(out var task);
                yield return task.Task;
            }
        }

        /// <summary>
        /// Filters by draining into a temporary queue and moving the survivors back, which keeps
        /// the remaining tasks in their original order inside the same queue instance. For example,
        /// a task typed 0b0110 is dropped by type 0b0010 and kept for type 0b1000.
        /// </summary>
        private static void RemoveTaskTypes(ref ConcurrentQueue<ThreadController.InputTask> queue, TaskType type)
        {
            var newQueue = new ConcurrentQueue<ThreadController.InputTask>();
            if (queue == null)
            {
                queue = newQueue;
                return;
            }

            while (queue.TryDequeue(out var task))
            {
                if ((task.Type & type) == 0)
                {
                    newQueue.Enqueue(task);
                }
            }

            while (newQueue.TryDequeue(out var task))
            {
                queue.Enqueue(task);
            }
        }

        /// <summary>
        /// Each pass visits the queues in sorted order and takes up to TasksCountPerIteration tasks
        /// from each, moving on early at an empty queue. With weights 3, 2 and 1 and every queue
        /// full, one pass yields three, two and one tasks, six GetTask calls in all. A pass that
        /// yields nothing yields a single null, so GetTask can report an empty balancer, and a new
        /// pass starts on the next call.
        /// </summary>
        private IEnumerator<Action> TaskBalancerIterator()
        {
            while (true)
            {
                var dequeued = false;

                for (var i = 0; i < _taskQueues.Length; i++)
                {
                    var priorityQueue = _taskQueues[i];
                    for (var j = 0; j < priorityQueue.TasksCountPerIteration; j++)
                    {
                        if (priorityQueue.Queue.TryDequeue(out var task))
                        {
                            dequeued = true;
                            yield return task.Task;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                if(!dequeued)
                    yield return null;
            }
            // ReSharper disable once IteratorNeverReturns
        }

        /// <summary>
        /// Weight and queue for one priority slot. Being a struct, an array element is updated in
        /// place when written by index, but copied when read into a local.
        /// </summary>
        private struct PriorityQueue
        {
            public int TasksCountPerIteration;
            public ConcurrentQueue<ThreadController.InputTask> Queue;
        }
    }
}
