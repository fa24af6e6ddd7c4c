/*
 * Projectile that moves through its moving component until it is stuck, then checks the block
 * directly below. If that block is still or flowing water, the hook marks itself as in water and
 * raises WaterTouched, and it does so on every update in which it stays stuck above water.
 */
using System;
using LibNbt.Tags;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public class FishingHook : SingleplayerProjectileEntity, IFishingHook
    {
        public FishingHook(IMap map, IToolsService toolsService, IMovingFishingHookComponent movingFishingHookComponent,
            IEntityPhysicsService entityPhysicsService)
            : base(map, toolsService, movingFishingHookComponent, entityPhysicsService)
        {
        }

        public override float Height
        {
            get { return 0.05f; }
        }

        public override float Width
        {
            get { return 0.05f; }
        }

        public override Planet.Enums.EntityType EntityType
        {
            get { return Planet.Enums.EntityType.FishingHook; }
        }

        protected override float MaxVelocity
        {
            get { return 3; }
        }

        public bool IsBite { get; set; }

        public bool IsInWater { get; private set; }

        public event Action WaterTouched;

        /// <summary>
        /// Always answers that the hook does not need saving.
        /// </summary>
        public override bool NeedToBeSave()
        {
            return false;
        }

        protected override void OnEntityUpdate()
        {
            // Once stuck, the hook stops moving and no longer checks for position changes.
            if (!MovingProjectileEntityComponent.IsStuck)
            {
                MovingProjectileEntityComponent.Move();
                CheckPositionChange();
            }
            else
            {
                var block = Map.GetBlockData(Position3I + Vector3i.Down);
                if (block.Id == BlockFactory.StillWaterId || block.Id == BlockFactory.WaterId)
                {
                    IsInWater = true;
                    OnWaterTouched();
                }
            }
        }

        protected virtual void OnWaterTouched()
        {
            // Copying the event to a local before the null check means a subscriber removed
            // between the check and the call cannot cause a null invocation.
            var handler = WaterTouched;
            if (handler != null)
                handler();
        }
    }
}
