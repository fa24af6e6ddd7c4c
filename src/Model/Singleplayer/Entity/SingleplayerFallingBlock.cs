/*
 * Entity for a block that drops under gravity. After an optional delay counted down in Ticks, each
 * update pushes overlapping mobs and the player into a neighbouring air cell and applies gravity
 * and a damped bounce. Once the cell below is not air, it places the Source block through the
 * put-block event path and destroys itself. Source and Ticks persist through the Id, Metadata and
 * Ticks NBT tags.
 */
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerFallingBlock : SingleplayerEntity, ISingleplayerFallingBlock
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;
        private readonly IProcessEventService _processEventService;

        public SingleplayerFallingBlock(IMap map, IToolsService toolsService,
            IEntityPhysicsService entityPhysicsService, ISingleplayerPlayerHolder singleplayerPlayerHolder,
            IProcessEventService processEventService) : base(map, toolsService)
        {
            _entityPhysicsService = entityPhysicsService;
            _singleplayerPlayerHolder = singleplayerPlayerHolder;
            _processEventService = processEventService;
        }

        public override Planet.Enums.EntityType EntityType
        {
            get { return Planet.Enums.EntityType.FallingBlock; }
        }

        public ItemKey Source { get; protected set; }

        public int Ticks { get; protected set; }

        public override void LoadEntity(LibNbt.Tags.NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // The tag names and types must match those written in WriteEntity.
            Source = new ItemKey(entityTag.Get<LibNbt.Tags.NbtInt>("Id").Value,
                entityTag.Get<LibNbt.Tags.NbtByte>("Metadata").Value);
            Ticks = entityTag.Get<LibNbt.Tags.NbtInt>("Ticks").Value;
        }

        public override void WriteEntity(LibNbt.Tags.NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            nbtCompound.Tags.Add(new LibNbt.Tags.NbtInt("Id", Source.Id));
            // Metadata is narrowed to a byte to match the byte tag that LoadEntity reads.
            nbtCompound.Tags.Add(new LibNbt.Tags.NbtByte("Metadata", ((byte) Source.Metadata)));
            nbtCompound.Tags.Add(new LibNbt.Tags.NbtInt("Ticks", Ticks));
        }

        public void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType,
            Controller.Environment.IEnvironmentController environmentController, ItemKey itemKey, int ticks)
        {
            Source = itemKey;
            Initialize(id, position, rotation, mapEntityType);
            Ticks = ticks;
        }

        protected override void OnEntityUpdate()
        {
            // While the delay lasts the block does nothing else, not even the base update; a delay
            // of 8 holds it still for 8 updates.
            if (Ticks > 0)
            {
                Ticks--;
                return;
            }

            base.OnEntityUpdate();
            // The mob query does not cover the player, so the player is added separately when its
            // box overlaps.
            var mobs = _entityPhysicsService.GetEntitiesWithinAABB(typeof (IMob), BoundingBox, false);
            if (_singleplayerPlayerHolder.Player.BoundingBox.IntersectWith(BoundingBox))
                mobs.Add(_singleplayerPlayerHolder.Player);

            foreach (var mob in mobs)
            {
                // Each entity moves to the first air neighbour in DirectionsAround order and stays
                // where it is if no neighbour is air.
                foreach (var vector3I in Vector3i.DirectionsAround)
                {
                    if (mob.Map.GetBlockData(mob.Position3I + vector3I).Id == BlockFactory.AirId)
                    {
                        mob.SetPosition(mob.Position + (Vector3) vector3I);
                        break;
                    }
                }
            }


            // Gravity takes 0.08 off the vertical speed each update, and all horizontal motion is
            // dropped.
            Motion = new Vector3(0f, Motion.y - 0.08f, 0f);
            MovingEntityComponent.MoveEntity(0f, Motion.y, 0f);

            // Drag is 0.98, and on the ground the velocity flips and halves: -0.5 becomes -0.49
            // and then 0.245.
            var motionY = MovingEntityComponent.Motion.y*0.98f;
            if (IsGrounded)
            {
                motionY *= -0.5f;
            }

            MovingEntityComponent.Motion = new Vector3(0f, motionY, 0f);

            // Landing depends on the block below, whether or not IsGrounded is set.
            if (Map.GetBlockData(Position3I + Vector3i.Down).Id != BlockFactory.AirId)
            {
                var localPosition = Chunk.ToLocalPosition(Position);
                var chunkletPosition = Chunklet.ToChunkletPosition(Position3I);

                // Id and metadata are narrowed to bytes; chunkX and chunkZ take the chunklet
                // position, while x, y and z take the chunk-local one.
                var blockInfo = new BlockInfo
                {
                    blockType = ((byte) Source.Id),
                    BlockData = ((byte) Source.Metadata),
                    chunkX = ((short) chunkletPosition.X),
                    chunkZ = ((short) chunkletPosition.Z),
                    x = ((short) localPosition.x),
                    z = ((short) localPosition.z),
                    y = ((short) localPosition.y)
                };

                _processEventService.ProcessPutBlockEvent(blockInfo, 0L);
                // The block is placed first, then the entity destroys itself.
                OnDestroy(false);
            }
        }
    }
}
