/*
 * Lets a mob stop and eat. ShouldExecute passes a random 1-in-50 roll for a child or 1-in-500 for
 * an adult, and only when the mob stands in block id 31 or on block id 2. The task then plays the
 * eat animation for 40 updates and grants EatGrassBonus near the end. ResetTask restores the
 * generic animation and stops the mob.
 */
using System;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIEatGrass : EntityAIBase, IEntityAIEatGrass
    {
        private int _eatGrassTick;
        private ILivingEntity _livingEntity;

        public EntityAIEatGrass()
        {
            MutexBits = 7;
        }

        public override bool ShouldExecute()
        {
            // Range(0, n) yields 0 to n-1, so exactly one value out of n gets past this check.
            if (UnityEngine.Random.Range(0, Mob.IsChild ? 50 : 500) != 0)
            {
                return false;
            }
            var result=Mob.Map.GetBlockData(Vector3i.Unity2MapPosition(Mob.Position));
            var result2=Mob.Map.GetBlockData(Vector3i.Unity2MapPosition(Mob.Position) + Vector3i.Down);
            return  result.Id == 31 || result2.Id == 2;
        }

        public override bool ContinueExecuting()
        {
            // Also ends early if anything gives the mob a path again.
            return _eatGrassTick > 0 && Mob.PathNavigate.NoPath();
        }

        public override void StartExecuting()
        {
            _eatGrassTick = 40;
            SLogger.Log(SLogger.LogComponents.Mobs, () => "start ai grass task : " + Mob.EntityType);
            Mob.PathNavigate.ClearPathEntity();
            Mob.SetAnimation(pMobAnimation.MOB_ANIMATION_EAT_GRASS);
        }

        public override void ResetTask()
        {
            Mob.SetAnimation(pMobAnimation.MOB_ANIMATION_GENERIC);
            base.ResetTask();
            SLogger.Log(SLogger.LogComponents.Mobs, () => "stop ai grass task : " + Mob.EntityType);
            Mob.Stop();
        }

        public override void UpdateTask()
        {
            _eatGrassTick = MathU.Max(0, _eatGrassTick - 1);

            // Reached on the 36th update after StartExecuting (40 minus 36). The block checks are
            // done again at that moment, so the bonus depends on where the mob stands then.
            if (_eatGrassTick == 4)
            {
                if (Mob.Map.GetBlockData(Mob.Position3I).Id == 31)
                {
                    _livingEntity.EatGrassBonus();
                }
                else if (Mob.Map.GetBlockData(Mob.Position3I + Vector3i.Down).Id == 2)
                {
                    _livingEntity.EatGrassBonus();
                }
            }
        }

        public override IEntityAIBase Initialize(IMob mob)
        {
            _livingEntity = mob;
            return base.Initialize(mob);
        }
    }
}
