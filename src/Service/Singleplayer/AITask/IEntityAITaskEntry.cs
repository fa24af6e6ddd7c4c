/*
 * Pairs an AI task, exposed as Action, with an integer Priority.
 */
using Planet.Model.Singleplayer.Entity;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAITaskEntry
    {
        IEntityAIBase Action { get; }

        int Priority { get; }
        
    }
}
