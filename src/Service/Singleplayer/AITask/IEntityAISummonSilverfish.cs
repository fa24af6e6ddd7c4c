/*
 * An AI task initialized with an IMob and an isSurvival flag, with a parameterless SetSummonDelay.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAISummonSilverfish : IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, bool isSurvival);

        void SetSummonDelay();
    }
}
