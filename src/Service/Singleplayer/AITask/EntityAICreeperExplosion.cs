/*
 * Runs a creeper's fuse. Once its living attack target is within squared distance 2, the mob stops
 * moving and a 40-update countdown starts; it switches to the attack animation at 25 and explodes
 * at 0. The countdown continues while the target stays alive and within squared distance 35.
 * ResetTask restores the generic animation. Initialize must receive an ICreeper so that Explode
 * can be called.
 */
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAICreeperExplosion : EntityAIBase, IEntityAICreeperExplosion
    {
        /// <summary>
        /// Compared with Vector3i.DistanceSquared, so this is a squared distance: an offset of
        /// (1,1,0) gives 2 and starts the fuse, while (1,1,1) gives 3 and does not.
        /// </summary>
        private const int StartExplosionRadius = 2;
        /// <summary>
        /// Also squared: an offset of (5,3,1) gives 25+9+1 = 35 and still keeps the fuse running.
        /// </summary>
        private const int ResumeExplosionRadius = 35;

        private readonly IProcessEventService _processEventService;
        private       ICreeper        _creeper;
        private       int             _ticks;

        public EntityAICreeperExplosion(IProcessEventService processEventService)
        {
            _processEventService = processEventService;
            MutexBits = 3;
        }

        public override bool ContinueExecuting()
        {
            var attackTarget = Mob.AttackTarget;
            // _ticks >= 0 lets one more update run after the explosion at 0; it only moves the
            // counter to -1, and then the task ends.
            return attackTarget != null && attackTarget.IsAlive &&
                   Vector3i.DistanceSquared(attackTarget.Position3I, Mob.Position3I) <= ResumeExplosionRadius && _ticks >= 0;
        }

        public override IEntityAIBase Initialize(IMob mob)
        {
            _creeper = mob as ICreeper;
            return base.Initialize(mob);
        }

        public override void ResetTask()
        {
            Mob.SetAnimation(pMobAnimation.MOB_ANIMATION_GENERIC);
            base.ResetTask();
        }

        public override bool ShouldExecute()
        {
            var attackTarget = Mob.AttackTarget;
            return attackTarget != null && attackTarget.IsAlive && Vector3i.DistanceSquared(attackTarget.Position3I, Mob.Position3I) <= StartExplosionRadius;
        }

        public override void StartExecuting()
        {
            Mob.PathNavigate.ClearPathEntity();
            Mob.MoveHelper.Stop();
            _ticks = 40;
        }

        public override void UpdateTask()
        {
            _ticks--;

            if (_ticks == 0)
            {
                var chunkPosition = Chunk.ToChunkPosition(Mob.Position3I);
                var localPosition = Chunk.ToLocalPosition(Mob.Position3I);
                _creeper.Explode();
                // The event carries the chunk's x and z plus the local x, y and z of the mob's
                // block.
                _processEventService.ProcessExplosionEvent(new pExplosionEvent
                {
                    position = new pMapPosition
                    {
                        chunk_position = new pChunkPosition
                        {
                            x = chunkPosition.X,
                            z = chunkPosition.Z
                        },
                        x = localPosition.X,
                        y = localPosition.Y,
                        z = localPosition.Z
                    }
                });
            }
            else if (_ticks == 25)
            {
                Mob.SetAnimation(pMobAnimation.MOB_ANIMATION_ATTACK);
            }
        }
    }
}
