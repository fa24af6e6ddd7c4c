/*
 * Simulates a dropped item stack lying in the world. Each update destroys it in lava; otherwise it
 * runs the base position check, takes a push from flowing water, applies gravity, is nudged out of
 * solid blocks, moves, and then loses speed to air or ground friction. It expires after LivePeriod
 * ticks counted from CreateTime, which is set on construction and replaced on load. The item stack
 * and creation time round-trip through NBT, and Release adds the water push helper to the base
 * list.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using UnityEngine;
using Uniject.Interface;
using Random = UnityEngine.Random;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerDroppableItem : SingleplayerEntity, ISingleplayerDroppableItem
    {
        /// <summary>
        /// Lifetime in time-controller ticks; the update destroys the item once more than this many
        /// ticks have passed since CreateTime.
        /// </summary>
        private const int LivePeriod = 3600;

        private readonly System.Random _random = new System.Random();
        private readonly IWaterPush _waterPush;
        private readonly IItemStackFactory _itemStackFactory;

        public SingleplayerDroppableItem(IMap map, IToolsService toolsService, IWaterPush waterPush, IItemStackFactory itemStackFactory) : base(map, toolsService)
        {
            _waterPush = waterPush;
            _itemStackFactory = itemStackFactory;
            CreateTime = toolsService.TimeController.Ticks;
        }

        public long CreateTime { get; private set; }
        public ItemStack ItemStack { get; private set; }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType)
        {
            // Gives a small random sideways drift in [-0.05, 0.05] on x and z, plus a fixed upward
            // 0.05.
            MovingEntityComponent.Motion = new Vector3(MathU.Lerp(-0.05f, 0.05f, (float) _random.NextDouble()), 0.05f, MathU.Lerp(-0.05f, 0.05f, (float) _random.NextDouble()));
            base.Initialize(id, position, rotation, mapEntityType);
        }

        protected bool PushOutOfBlocks(float x, float y, float z)
        {
            int xInt = MathU.FloorToInt(x);
            int yInt = MathU.FloorToInt(y);
            int zInt = MathU.FloorToInt(z);
            float xFrac = x - xInt;
            float yFrac = y - yInt;
            float zFrac = z - zInt;

            // Nothing is done when the bounding box overlaps no block and Map.CheckAverageLength
            // is false for the current cell.
            if (!Map.CollidedWithBlocks(BoundingBox) && !Map.CheckAverageLength(xInt, yInt, zInt))
                return false;
            
            // Picks the nearest neighbouring side among those where CheckAverageLength is false;
            // if none qualifies, side stays 3 and the item is pushed up. Example: x = 10.2 gives
            // xFrac 0.2, so an open left cell (side 0) wins over an open right cell at 0.8.
            byte side = 3;
            float distance = 9999f;

            if (!Map.CheckAverageLength(xInt - 1, yInt, zInt) && xFrac < distance)
            {
                distance = xFrac;
                side = 0;
            }

            if (!Map.CheckAverageLength(xInt + 1, yInt, zInt) && 1.0f - xFrac < distance)
            {
                distance = 1.0f - xFrac;
                side = 1;
            }

            if (!Map.CheckAverageLength(xInt, yInt + 1, zInt) && 1.0f - yFrac < distance)
            {
                distance = 1.0f - yFrac;
                side = 3;
            }

            if (!Map.CheckAverageLength(xInt, yInt, zInt - 1) && zFrac < distance)
            {
                distance = zFrac;
                side = 4;
            }

            if (!Map.CheckAverageLength(xInt, yInt, zInt + 1) && 1.0f - zFrac < distance)
            {
                distance = 1.0f - zFrac;
                side = 5;
            }

            // Escape speed is random in [0.1, 0.3) and replaces only the motion component on the
            // chosen axis.
            float intdistance = (float) _random.NextDouble() * 0.2f + 0.1f;
            float motionX = MovingEntityComponent.Motion.x;
            float motionY = MovingEntityComponent.Motion.y;
            float motionZ = MovingEntityComponent.Motion.z;

            if (side == 0)
            {
                motionX = -intdistance;
            }

            if (side == 1)
            {
                motionX = intdistance;
            }

            if (side == 2)
            {
                motionY = -intdistance;
            }

            if (side == 3)
            {
                motionY = intdistance;
            }

            if (side == 4)
            {
                motionZ = -intdistance;
            }

            if (side == 5)
            {
                motionZ = intdistance;
            }

            MovingEntityComponent.Motion = new Vector3(motionX, motionY, motionZ);
            return true;
        }

        protected override void OnEntityUpdate()
        {
            if (IsInLava)
            {
                // Lava removes the item before any movement, with killed set to false.
                OnDestroy(false);
                return;
            }

            base.OnEntityUpdate();

            // Теперь айтемам на воде передается движение.
            Vector2 itemPushVector = _waterPush.TryToPushByWater(-1, 1, Map, (Vector3i) Position, 0);
            float yawRadian = Mathf.Deg2Rad * Rotation.y;
            float sinYaw = MathU.Sin(yawRadian);
            float cosYaw = MathU.Cos(yawRadian);
            // The push vector's components are swapped here, and the planar vector is then rotated
            // by the item's yaw.
            float x = itemPushVector.y;
            float y = itemPushVector.x;
            float len = x * x + y * y;

            if (len >= 0.0001f)
            {
                len = (float)MathU.Sqrt(len);

                // Lengths below 1 are treated as 1, so short pushes are scaled by 0.1 and longer
                // ones are brought to length 0.1. Example: a push of (0, 3) has length 3, so x
                // becomes 3 * 0.1 / 3 = 0.1.
                if (len < 1.0f)
                {
                    len = 1.0F;
                }

                len = 0.1f / len;
                x = x * len;
                y = y * len;
                var vector = new Vector3(x * sinYaw - y * cosYaw, 0, y * sinYaw + x * cosYaw);
                MovingEntityComponent.Motion = MovingEntityComponent.Motion + vector;
            }

            MovingEntityComponent.Motion = new Vector3(MovingEntityComponent.Motion.x, MovingEntityComponent.Motion.y - 0.04f,
                MovingEntityComponent.Motion.z);
            // NoClip follows the result of PushOutOfBlocks, so it is true only on ticks where an
            // escape motion was set.
            NoClip = PushOutOfBlocks(Position.x, BoundingBox.Center.y, Position.z);
            MovingEntityComponent.MoveEntity(MovingEntityComponent.Motion.x, MovingEntityComponent.Motion.y, MovingEntityComponent.Motion.z);

            // Airborne items keep 98% of their horizontal speed per tick; grounded items are also
            // multiplied by the slipperiness of the block below.
            float n = 0.98f;

            if (IsGrounded)
            {
                Block b = Map.GetBlock(MathU.FloorToInt(Position.x), MathU.FloorToInt(BoundingBox.MinY) - 1, MathU.FloorToInt(Position.z));

                if (b != null)
                {
                    n = b.Slipperiness * 0.98f;
                }
            }

            float i1 = MovingEntityComponent.Motion.x * n;
            float j1 = MovingEntityComponent.Motion.y * 0.98F;
            float k1 = MovingEntityComponent.Motion.z * n;

            // On the ground, vertical motion is reversed and halved. For example, -0.1 becomes
            // 0.049 after the 0.98 drag.
            if (IsGrounded)
            {
                j1 *= -0.5F;
            }

            MovingEntityComponent.Motion = new Vector3(i1, j1, k1);

            if (ToolsService.TimeController.Ticks - CreateTime > LivePeriod)
            {
                OnDestroy();
            }
        }

        public long SourceEntityId { get; set; }
        public bool IsBeingDisposed { get; set; }

        public void SetItemStack(ItemStack itemStack)
        {
            ItemStack = itemStack;
        }

        #region Inherited

        public override float Width
        {
            get { return 0.25f; }
        }

        public override float Height
        {
            get { return 0.25f; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.Item; }
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            var itemStackCompound = new NbtCompound("Item");
            ItemStack.WriteToNbtFile(itemStackCompound);
            nbtCompound.Tags.Add(itemStackCompound);
            nbtCompound.Tags.Add(new NbtLong("CreateTime", CreateTime));
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            var itemStructure = entityTag.Query<NbtCompound>("//Item");

            short id = itemStructure.Get<NbtShort>("Id").Value;
            byte count = itemStructure.Get<NbtByte>("Count").Value;
            short damage = itemStructure.Get<NbtShort>("Damage").Value;
            int rgb = 0;

            // RGB is optional in saved data and defaults to 0.
            if (entityTag.Tags.Exists(t => t.Query<NbtInt>("/RGB") != null))
            {
                rgb = entityTag.Get<NbtInt>("RGB").Value;
            }

            SetItemStack(_itemStackFactory.CreateItemStack(id, count, damage, rgb));
            // Restores the saved creation time so the lifetime keeps counting across saves.
            CreateTime = entityTag.Get<NbtLong>("CreateTime").Value;
        }

        public override IList<IReleasable> Release()
        {
            var list = base.Release();
            // _waterPush must implement IReleasable, or the cast throws. The base list can be
            // added to because the base returns a new List.
            list.Add((IReleasable) _waterPush);
            return list;
        }

        #endregion
    }

}
