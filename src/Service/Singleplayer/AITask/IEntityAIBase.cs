/*
 * Base contract for every AI task: Initialize binds a mob, MutexBits and IsInterruptible describe
 * the task, and five methods decide and run its execution.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob);

        int MutexBits { get; set; }

        bool IsInterruptible { get; }

        bool ShouldExecute();

        bool ContinueExecuting();

        void StartExecuting();

        void ResetTask();

        void UpdateTask();
    }
}
