/*
 * An AI task initialized with an IMob and a speed.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIMoveTowardsRestriction : IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, float speed);
    }
}
