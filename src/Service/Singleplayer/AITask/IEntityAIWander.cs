/*
 * An AI task initialized with an IMob and a chance that defaults to 1.25 when omitted.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIWander : IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, float chance = 1.25F);
    }
}
