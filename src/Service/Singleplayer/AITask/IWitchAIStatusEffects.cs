/*
 * An AI task initialized with an IWitch and a float dist.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IWitchAIStatusEffects: IEntityAIBase
    {
        IEntityAIBase Initialize(IWitch mob, float dist);
    }
}
