/*
 * Base for the targeting tasks here; its Initialize adds a target distance and a sight-check flag.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAITarget: IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, float targetDistance, bool shouldCheckSight);
    }
}
