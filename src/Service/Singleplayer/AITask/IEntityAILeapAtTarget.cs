/*
 * An AI task initialized with an IMob and a leapMotion value.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAILeapAtTarget: IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, float leapMotion);
    }
}
