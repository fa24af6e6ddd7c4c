/*
 * Drives an enderman's reaction to the player. The task starts when the player is within the
 * target range and looking at the mob without item id 86 in armor slot 3. After a short countdown
 * it sets the player as target, sends an entity update with has_attack_target set, and runs the
 * inherited StartExecuting. While a target exists, it teleports randomly when a watching player is
 * close and teleports to the target after lingering far away. Initialize(enderman, ...) must be
 * used so that _enderman is set and the watched type is SingleplayerPlayer.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Mobs;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using protocol;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIFindPlayer : EntityAINearestAttackableTarget, IEntityAIFindPlayer
    {
        private IEnderman _enderman;
        private int _seeTicks;
        /// <summary>
        /// Counts updates spent beyond squared distance 256 while not being looked at. It is reset
        /// to 0 whenever the player looks at the mob or a teleport to the target happens.
        /// </summary>
        private int _toTeleportTicks;
        private readonly IProcessEventService _processEventService;

        public EntityAIFindPlayer(ISingleplayerPlayerHolder singleplayerPlayerHolder, IEntityPhysicsService entityPhysicsService, IProcessEventService processEventService) : base(singleplayerPlayerHolder, entityPhysicsService)
        {
            _processEventService = processEventService;
        }

        public override bool ContinueExecuting()
        {
            // Without a target, the task keeps running only while the player in range still looks
            // at the mob.
            if (Mob.AttackTarget == null && Mob.GetDistanceSqrToEntity(EntityPlayer) <= TargetDistanceSqr)
            {
                return ShouldAttackPlayer();
            }

            return Mob.AttackTarget != null && Mob.AttackTarget.IsAlive || base.ContinueExecuting();
        }

        public override bool ShouldExecute()
        {
            return Mob.GetDistanceSqrToEntity(EntityPlayer) <= TargetDistanceSqr && ShouldAttackPlayer();
        }

        public override void StartExecuting()
        {
            _seeTicks = 5;
            _toTeleportTicks = 0;
        }

        public override void UpdateTask()
        {
            if (Mob.AttackTarget != null)
            {
                if (ShouldAttackPlayer())
                {
                    // 16 is 4 squared, so a watching player within four units makes the enderman
                    // teleport away.
                    if (EntityPlayer.GetDistanceSqrToEntity(Mob) < 16.0f)
                    {
                        _enderman.TeleportRandomly();
                    }

                    _toTeleportTicks = 0;
                }
                else if (EntityPlayer.GetDistanceSqrToEntity(Mob) > 256.0f &&
                         _toTeleportTicks++ >= 30)
                {
                    // The post-increment runs only when the distance test passes, so this is
                    // reached on the 31st such update, when the counter is read as 30.
                    _enderman.TeleportToEntity(Mob.AttackTarget);
                    _toTeleportTicks = 0;
                }

                base.UpdateTask();
            }
            else if (Mob.GetDistanceSqrToEntity(EntityPlayer) <= TargetDistanceSqr &&
                     _seeTicks-- <= 0)
            {
                // The post-decrement above starts from 5, so the test sees 5, 4, 3, 2, 1, 0 and
                // the player is targeted on the sixth update; the counter is then re-armed here.
                _seeTicks = 5;
                TargetEntity = EntityPlayer;
                var updateEvent = EventServiceFactory.CreateMapEntityUpdatedEvent(_enderman.Id, pMapEntityType.MAP_ENTITY_MOB_ENDERMAN,
                                                                         _enderman.ChunkPosition,
                                                                         _enderman.ServerLocalPosition, 0f, 0f, false);
                updateEvent.entity.has_attack_target = true;
                _processEventService.ProcessMapEntityUpdatedEvent(updateEvent);
                base.StartExecuting();
            }
        }

        public IEntityAIBase Initialize(IEnderman enderman, float distance, int chance, bool shouldCheckSight)
        {
            _enderman = enderman;
            return Initialize(enderman, typeof(SingleplayerPlayer), distance, chance, shouldCheckSight);
        }

        private bool ShouldAttackPlayer()
        {
            var result = false;
            var stack = EntityPlayer.SingleplayerInventory.ArmorInventory[3];

            if (stack == null || stack.Item.Id != 86)
            {
                // Both positions are raised by their entity's Height (the two-argument Vector3
                // leaves z at 0), and the vector points from the player to the mob. A player
                // facing straight at the mob gives 0 degrees and passes; one turned 30 degrees
                // away fails.
                var vector = Mob.Position + new Vector3(0f, Mob.Height) - (EntityPlayer.Position + new Vector3(0f, EntityPlayer.Height));
                var forward = EntityPlayer.GetForward();
                result = Vector3.Angle(vector, forward) < 25f;
            }

            return result;
        }
    }
}
