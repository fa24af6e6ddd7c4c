/*
 * Movement for hostile mobs that fly: fall distance is ignored, and each heading update
 * accelerates, moves and then damps the motion, with stronger damping in water (0.8) and lava
 * (0.5).
 */
using LibNbt.Tags;
using Planet.Controller.Network;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public abstract class EntityFlying : AggresiveMob, IEntityFlying
    {
        protected EntityFlying(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
        }

        /// <summary>
        /// Empty, so falls have no effect on these mobs.
        /// </summary>
        public override void Fall(float fallDistance)
        {
        }

        protected override void MoveEntityWithHeading(float strafe, float forward)
        {
            if (IsInWater)
            {
                MoveFlying(strafe, forward, 0.02f);
                MovingEntityComponent.MoveEntity(Motion.x, Motion.y, Motion.z);
                Motion *= 0.8f;
            }
            else if (IsInLava)
            {
                MoveFlying(strafe, forward, 0.02f);
                MovingEntityComponent.MoveEntity(Motion.x, Motion.y, Motion.z);
                Motion *= 0.5f;
            }
            else
            {
                // In the air the damping is 0.91 per update; on the ground it is scaled by the
                // slipperiness of the block under the box.
                var num = 0.91f;

                if (IsGrounded)
                {
                    var block = Map.GetBlock(Position.x.FloorToInt(), BoundingBox.MinY.FloorToInt() - 1,
                        Position.z.FloorToInt());
                    if (block != null)
                        num = block.Slipperiness*0.91f;
                }

                // On the ground, acceleration rises as the damping factor falls: slipperiness 1.0
                // gives num 0.91, num cubed about 0.7536, num2 about 0.216 and acceleration about
                // 0.0216. In the air the acceleration stays at 0.02.
                var num2 = 0.16277136f/(num*num*num);
                MoveFlying(strafe, forward, IsGrounded ? 0.1f*num2 : 0.02f);
                // The factor is worked out again for the damping step after MoveFlying.
                num = 0.91f;

                if (IsGrounded)
                {
                    var block =
                        Map.GetBlock(Position.x.FloorToInt(), BoundingBox.MinY.FloorToInt() - 1, Position.z.FloorToInt());
                    if (block != null)
                        num = block.Slipperiness*0.91f;
                }

                MovingEntityComponent.MoveEntity(Motion.x, Motion.y, Motion.z);
                Motion *= num;
            }
        }
    }
}
