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

        void AddTask(Action task, Priority priority = Priority.Normal, TaskType type = TaskType.Default, bool immediate = false);

        void AddTaskToMainThread(Action task, bool immediate = false, TaskType taskType = TaskType.Default);

        void Clear();

        void Clear(TaskType type);

        void Destroy();
    }
}
