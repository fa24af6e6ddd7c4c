/*
 * An AI task initialized with an IMob and an integer distance.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIMoveToBlock : IEntityAIBase
    {
        IEntityAIMoveToBlock Initialize(IMob mob, int distance);
    }
}
