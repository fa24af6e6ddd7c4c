/*
 * An AI task initialized with an IWitch, a minimum ranged attack time and an attack distance.
 */
using Planet.Model.Singleplayer.Entity.Mobs;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IWitchAIPotionsAttack : IEntityAIBase
    {
        IEntityAIBase Initialize(IWitch mob, int minRangedAttackTime, float attackDistance);
    }
}
