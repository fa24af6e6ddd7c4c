/*
 * An AI task whose Initialize takes an IEnderman.
 */
using Planet.Model.Singleplayer.Entity.Mobs;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIPlaceBlock : IEntityAIBase
    {
        IEntityAIBase Initialize(IEnderman mob);
    }
}
