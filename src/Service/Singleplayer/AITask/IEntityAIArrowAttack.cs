/*
 * An AI task for an IRangedAttackMob with two Initialize overloads; the second also takes a
 * maxRangedAttackTime.
 */
namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIArrowAttack : IEntityAIBase
    {
        IEntityAIBase Initialize(IRangedAttackMob mob, int minRangedAttackTime, float attackDistance);

        IEntityAIBase Initialize(IRangedAttackMob mob, int minRangedAttackTime, int maxRangedAttackTime, float attackDistance);
    }
}
