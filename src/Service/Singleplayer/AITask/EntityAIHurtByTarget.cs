/*
 * Makes a mob fight back against whatever hurt it. The task runs when the mob's revenge target
 * passes the inherited suitability check. On start it copies that target into the attack target
 * and can also hand it to nearby mobs of the same runtime type that have no target yet. The target
 * fixed at start is kept, so the task continues only while the revenge target is still that same
 * entity and the base continuation check passes.
 */
using System.Collections.Generic;

using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIHurtByTarget : EntityAITarget, IEntityAIHurtByTarget
    {
        private bool _broadcastTarget;
        private readonly IEntityPhysicsService _entityPhysicsService;
        /// <summary>
        /// Revenge target captured in StartExecuting; ContinueExecuting compares it by reference,
        /// so a new attacker ends this run.
        /// </summary>
        private ISingleplayerEntity _entityPathNavigate;

        public EntityAIHurtByTarget(
            IEntityPhysicsService entityPhysicsService)
        {
            _entityPhysicsService = entityPhysicsService;
            MutexBits = 1;
        }

        public IEntityAIBase Initialize(IMob mob, bool broadcastTarget)
        {
            _broadcastTarget = broadcastTarget;
            // 16 is passed as the target distance, which also sizes the broadcast search box
            // below.
            return Initialize(mob, 16f, false);
        }

        public override bool ShouldExecute()
        {
            return IsSuitableTarget(Mob.RevengeTarget, true);
        }

        public override bool ContinueExecuting()
        {
            return Mob.RevengeTarget != null && Mob.RevengeTarget == _entityPathNavigate && base.ContinueExecuting();
        }

        public override void StartExecuting()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Start EntityAIHurtByTarget: " + Mob.Id);
            Mob.AttackTarget = Mob.RevengeTarget;
            _entityPathNavigate = Mob.RevengeTarget;

            if (_broadcastTarget)
            {
                // The search box is a unit cube at the mob's position, expanded by TargetDistance
                // horizontally and by 10 vertically.
                List<ISingleplayerEntity> list = _entityPhysicsService.GetEntitiesWithinAABB(
                    Mob.GetType(),
                    new AABB(Mob.Position.x, Mob.Position.y, Mob.Position.z, Mob.Position.x + 1f, Mob.Position.y + 1f,
                             Mob.Position.z + 1f).Expand(TargetDistance, 10f, TargetDistance));

                foreach (var t in list)
                {
                    // The cast assumes every entity returned for the mob's own runtime type
                    // implements IMob.
                    IMob entityLiving = (IMob) t;

                    // Skips the mob itself and any ally that already has an attack target, so
                    // existing targets are never overwritten.
                    if (Mob == entityLiving || entityLiving.AttackTarget != null)
                    {
                        continue;
                    }

                    entityLiving.AttackTarget = Mob.RevengeTarget;
                }
            }

            base.StartExecuting();
        }
    }
}
