/*
 * A target task with two Initialize overloads that take a mob, a target Type, a distance, a chance
 * and a sight flag. The second overload adds a checkEntityTypePredicate of type Func<IMob, bool>.
 */
using Planet.Model.Singleplayer.Entity;
using System;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAINearestAttackableTarget: IEntityAITarget
    {
        IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight);

        IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight, Func<IMob, bool> checkEntityTypePredicate);
    }
}
