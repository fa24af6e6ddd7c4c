/*
 * Picks an attack target for a mob. ShouldExecute optionally rolls a chance, then either
 * range-checks the single player or scans entities of the configured type in a box around the mob.
 * In the scan it keeps the first entity that passes the optional exclusion predicate and
 * IsSuitableTarget. StartExecuting copies that choice into Mob.AttackTarget before the
 * EntityAITarget base starts. One of the Initialize overloads must run first to set the type,
 * range and chance.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAINearestAttackableTarget : EntityAITarget, IEntityAINearestAttackableTarget
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        protected readonly ISingleplayerPlayer EntityPlayer;
        protected ILivingEntity TargetEntity;
        private Type _targetType;
        private Func<IMob, bool> _checkEntityTypePredicate;
        private int _targetChance;

        public EntityAINearestAttackableTarget(ISingleplayerPlayerHolder singleplayerPlayerHolder, IEntityPhysicsService entityPhysicsService)
        {
            _entityPhysicsService = entityPhysicsService;
            // The player is read once here, from the holder, and reused for every later check.
            EntityPlayer = singleplayerPlayerHolder.Player;
            MutexBits = 1;
        }

        public virtual IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight)
        {
            _targetType = type;
            TargetDistance = distance;
            _targetChance = chance;

            return Initialize(mob, distance, shouldCheckSight);
        }

        public virtual IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight, Func<IMob, bool> checkEntityTypePredicate)
        {
            _targetType = type;
            TargetDistance = distance;
            _targetChance = chance;
            _checkEntityTypePredicate = checkEntityTypePredicate;

            return Initialize(mob, distance, shouldCheckSight);
        }

        public override bool ShouldExecute()
        {
            // Random.Range with ints excludes its maximum, so a chance of 10 passes 1 time in 10.
            // A chance of 0 or less skips the roll.
            if (_targetChance > 0 && Random.Range(0, _targetChance) != 0)
            {
                return false;
            }
            if (_targetType == typeof(ISingleplayerPlayer))
            {
                // The player is only range-checked; IsSuitableTarget is not applied on this
                // branch.
                if (Mob.GetDistanceSqrToEntity(EntityPlayer) < TargetDistanceSqr)
                {
                    TargetEntity = EntityPlayer;
                    return true;
                }
            }
            else
            {
                // The box reaches TargetDistance sideways and 4 blocks up or down from the mob's
                // bounds.
                var list = _entityPhysicsService.GetEntitiesWithinAABB(_targetType, Mob.BoundingBox.Expand(TargetDistance, 4.0F, TargetDistance), true);

                for (int i = 0; i < list.Count; i++)
                {
                    ISingleplayerEntity entity = list[i];
                    IMob entityMob = entity as IMob;

                    // The predicate excludes: an entity for which it returns true is skipped.
                    if (_checkEntityTypePredicate != null && _checkEntityTypePredicate.Invoke(entityMob))
                    {
                        continue;
                    }

                    // The first suitable entity in list order is taken, not necessarily the
                    // nearest.
                    if (IsSuitableTarget(entityMob, false))
                    {
                        TargetEntity = entityMob;
                        return true;
                    }
                }
            }

            return false;
        }

        public override void StartExecuting()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Start EntityAINearestAttackableTarget: " + Mob.Id);

            Mob.AttackTarget = TargetEntity;
            base.StartExecuting();
        }
    }
}
