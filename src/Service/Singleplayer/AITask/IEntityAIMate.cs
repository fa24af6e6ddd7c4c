/*
 * An AI task whose Initialize takes an IAgeableEntity.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIMate : IEntityAIBase
    {
        IEntityAIBase Initialize(IAgeableEntity animal);
    }
}
