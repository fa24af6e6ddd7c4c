/*
 * An AI task initialized with an IMob and a float dist.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIBeg: IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, float dist);
    }
}
