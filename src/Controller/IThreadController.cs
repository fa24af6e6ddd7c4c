using System;
using Planet.Enums.Thread;
using Priority = Planet.Enums.Thread.Priority;

namespace Planet.Controller
{
    /// <summary>
    /// Runs tasks on worker threads or, within a time budget each frame, on the main thread.
    /// </summary>
    public interface IThreadController
    {
        bool IsMainThread { get; }

        int WorkerThreads { get; }

        /// <summary>
        /// Tasks waiting for the worker threads.
        /// </summary>
        int TasksCount { get; }

        void AddTask(Action task, Priority priority = Priority.Normal, TaskType type = TaskType.Default, bool immediate = false);

        void AddTaskToMainThread(Action task, bool immediate = false, TaskType taskType = TaskType.Default);

        void Clear();

        void Clear(TaskType type);

        void Destroy();

        /// <summary>
        /// Tasks waiting for the worker threads at one priority.
        /// </summary>
        int TasksCountByPriority(Priority priority);

        /// <summary>
        /// Tasks waiting in one queue of the workers, or of the main thread.
        /// </summary>
        int TasksCountByPriority(int priorityIndex, bool mainThread = false);
    }
}
