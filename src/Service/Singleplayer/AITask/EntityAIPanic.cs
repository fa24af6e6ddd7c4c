/*
 * Makes a mob flee. It triggers when the mob has a revenge target or is touching a cactus, then
 * asks for a random reachable block away from that threat. It paths there with a +1 speed bonus
 * and the panic animation. While the 100-tick timer runs down, every update that finds the path
 * finished picks another escape point, so fleeing goes on until the timer expires. Reset removes
 * the bonus and restores the idle animation.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Path;
using Planet.Tools;

using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIPanic : EntityAIBase, IEntityAIPanic
    {
        private readonly IRandomPositionGenerator _randomPositionGenerator;
        private int _panicTimer;
        private IPathEntity _pathEntity;

        public EntityAIPanic(IRandomPositionGenerator randomPositionGenerator)
        {
            _randomPositionGenerator = randomPositionGenerator;
            MutexBits = 1;
        }

        public override bool ContinueExecuting()
        {
            return _panicTimer > 0;
        }

        public override void ResetTask()
        {
            Mob.SpeedModifier.Minus(1f);
            base.ResetTask();
            _pathEntity = null;
            Mob.SetAnimation(pMobAnimation.IdleState);
        }

        public override bool ShouldExecute()
        {
            // With no attacker and no cactus contact there is nothing to flee from.
            if (Mob.RevengeTarget == null && !Mob.CactusCollision.IsTouchCactus)
            {
                return false;
            }

            // An attacker takes priority over the cactus as the point to run away from.
            Vector3 vector2 = Mob.RevengeTarget != null ? Mob.RevengeTarget.Position : Mob.CactusCollision.CactusPosition;

            Vector3? randomResult = _randomPositionGenerator.FindRandomTargetBlockAwayFrom(
                Mob,
                9,
                4,
                vector2,
                true);

            // No escape point found means the task does not start.
            if (!randomResult.HasValue)
            {
                return false;
            }

            // X and Z are floored but Y is truncated by the cast; for negative heights these
            // differ, e.g. -1.5 floors to -2 but casts to -1.
            _pathEntity = Mob.PathNavigate.GetPathToXYZ(
                MathU.FloorToInt(randomResult.Value.x),
                (int)randomResult.Value.y,
                MathU.FloorToInt(randomResult.Value.z),
                true);

            return true;
        }

        public override void StartExecuting()
        {
            _panicTimer = 100;
            // Balanced by the Minus(1f) in ResetTask; the two must stay paired or the mob's speed
            // drifts after each panic.
            Mob.SpeedModifier.Plus(1f);
            Mob.PathNavigate.SetPath(_pathEntity, Mob.Speed);
            Mob.SetAnimation(pMobAnimation.PanicState);
        }

        public override void UpdateTask()
        {
            _panicTimer--;

            // Reroutes only once the current path has run out.
            if (!Mob.PathNavigate.NoPath())
            {
                return;
            }

            Vector3 vector2 = Mob.RevengeTarget != null ? Mob.RevengeTarget.Position : Mob.CactusCollision.CactusPosition;

            Vector3? randomResult = _randomPositionGenerator.FindRandomTargetBlockAwayFrom(
                Mob,
                9,
                4,
                vector2,
                true);

            if (!randomResult.HasValue)
            {
                return;
            }

            Mob.PathNavigate.TryMoveToXYZ(
                randomResult.Value.x,
                randomResult.Value.y,
                randomResult.Value.z,
                Mob.Speed,
                ignoreOnGround: true);
        }
    }
}
