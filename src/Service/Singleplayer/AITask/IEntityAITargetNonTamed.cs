/*
 * Extends the nearest-attackable-target task with an Initialize overload. Its first parameter is a
 * Func<ILivingEntity, bool>, followed by the mob, target type, distance and sight flag.
 */
using System;
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAITargetNonTamed : IEntityAINearestAttackableTarget
    {
        IEntityAIBase Initialize(Func<ILivingEntity, bool> checkEntityTypePredicate, IMob mob, Type targetType, float distance, bool shouldCheckSight);
    }
}
