/*
 * An AI task initialized with an IMob, a System.Type and a distance, returning its own type.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIAvoidEntity : IEntityAIBase
    {
        IEntityAIAvoidEntity Initialize(IMob mob, System.Type classType, float distance);
    }
}
