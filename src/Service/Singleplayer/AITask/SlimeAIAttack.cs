/*
 * Drives a slime's hopping attack on its current target, reusing the hop delay inherited from
 * EntityAIHop. Between hops the slime stands still. Three ticks before a hop it turns toward the
 * target and does one of two things. It either sets its approach speed, or, when it touches and
 * sees the target, arms an attack that lands ten ticks after the next jump.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class SlimeAIAttack : EntityAIHop, ISlimeAIAttack
    {
        private const int HitTick = 10;
        private int _attackTick;
        private bool _isAttack;

        public SlimeAIAttack()
        {
            MutexBits = 3;
        }

        public override bool ShouldExecute()
        {
            return Mob.AttackTarget != null && Mob.AttackTarget.IsAlive;
        }

        public override void UpdateTask()
        {
            if (Mob.IsGrounded || Mob.IsInWater)
            {
                if (JumpDelay > 3)
                    Mob.MoveHelper.Speed = 0f;
            }

            if (JumpDelay == 3)
            {
                Vector3 dir = Mob.AttackTarget.Position - Mob.Position;
                dir.y = 0;

                float y = Quaternion.LookRotation(dir.normalized).eulerAngles.y;
                Mob.MoveHelper.SetRotation(y);

                // Approach speed is 0.7 of the mob's speed. For example, Speed 1 and 0.35 to the
                // target's edge gives a MoveHelper speed of 0.5, capped at Speed. The distance is
                // clamped to at least 0.1.
                float speed = (Mob.Speed / 20f) * 14f;

                float dist = MathU.Clamp(dir.magnitude - Mob.AttackTarget.Width, 0.1f, 100f);
                if (Mob.BoundingBox.Expand(0.5f, 0.25f, 0.5f).IntersectWith(Mob.AttackTarget.BoundingBox))
                {
                    if (Mob.EntitySenses.CanSee(Mob.AttackTarget, true))
                    {
                        _isAttack = true;
                        Mob.MoveHelper.Speed = 0f;
                    }
                }
                else
                    Mob.MoveHelper.Speed = Mob.Speed * MathU.Min(1f, dist / speed);
            }

            if (Mob.IsGrounded || Mob.IsInWater)
                if (JumpDelay-- <= 0)
                {
                    _attackTick = 0;

                    // Random.Range with ints excludes the upper bound, so the next hop waits 10 to
                    // 29 ticks.
                    JumpDelay = Random.Range(HitTick, 30);
                    Mob.Jump();
                }

            // Counts every tick, airborne or not; since it was zeroed at the jump, the hit fires
            // on the tenth tick after it.
            if (_attackTick++ == HitTick && _isAttack)
            {
                _isAttack = false;

                Mob.AttackEntityAsMob(Mob.AttackTarget);
            }
        }
    }
}
