/*
 * An AI task initialized with an IMob, a speed and a maximum target distance.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIMoveTowardsTarget : IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, float speedIn, float targetMaxDistance);
    }
}
