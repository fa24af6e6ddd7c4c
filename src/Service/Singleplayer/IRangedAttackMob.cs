/*
 * Declares one ranged attack on a target entity.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer
{
    public interface IRangedAttackMob
    {
        void AttackEntityWithRangedAttack(ISingleplayerEntity livingEntity);
    }
}
