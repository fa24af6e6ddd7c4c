/*
 * Extends the nearest-attackable-target task with an Initialize overload that also takes an
 * integer lightLevel.
 */
using Planet.Model.Singleplayer.Entity;
using System;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAINearestAttackableTargetByLightLevel : IEntityAINearestAttackableTarget
    {
        IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight, int lightLevel);
    }
}
