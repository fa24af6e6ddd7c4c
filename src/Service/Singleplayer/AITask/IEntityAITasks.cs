/*
 * Declares a task list in which tasks are added with a priority and removed one at a time, plus a
 * parameterless OnUpdateTasks.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAITasks
    {
        void AddTask(int prority, IEntityAIBase aiTask);

        void RemoveTask(EntityAIBase aiTask);

        void OnUpdateTasks();
    }
}
