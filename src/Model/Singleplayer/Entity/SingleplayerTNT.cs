/*
 * Defines primed TNT, which falls under gravity on every tick. Once activated it counts down, and
 * at zero it explodes with power 3 through the explosion service, broadcasts an explosion event at
 * its chunk-local position and destroys itself. The remaining count is saved as a byte, and
 * loading always re-arms it with that count.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer;
using Planet.Service.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerTNT : SingleplayerEntity, ISingleplayerTNT
    {
        /// <summary>
        /// Fuse length in ticks when lit by flint.
        /// </summary>
        const int ExplosionTick = 80;

        private readonly IExplosionService _explosionService;
        private readonly IProcessEventService _processEventService;
        private bool _isActive;

        public SingleplayerTNT(IMap map, IToolsService toolsService, IProcessEventService processEventService, IExplosionService explosionService)
            : base(map, toolsService)
        {
            _processEventService = processEventService;
            _explosionService = explosionService;
        }
        public override EntityType EntityType
        {
            get { return EntityType.TNT; }
        }

        public int TicksToExplosion { get; protected set; }

        public void Activate(bool isFlintActivate = false)
        {
            // Other activations get a random fuse: Random.Range(0, 20) returns 0 to 19, so 10 to
            // 29 ticks.
            Activate(isFlintActivate ? ExplosionTick : Random.Range(0, 20) + 10);
        }

        public void Activate(int ticks)
        {
            _isActive = true;
            TicksToExplosion = ticks;
        }

        public override void WriteEntity(LibNbt.Tags.NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            // Stored as a byte, which holds counts from 0 to 255.
            nbtCompound.Tags.Add(new LibNbt.Tags.NbtByte("Ticks", (byte)TicksToExplosion));
        }

        public override void LoadEntity(LibNbt.Tags.NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // Loading always re-activates it with the saved count.
            Activate(entityTag.Get<LibNbt.Tags.NbtByte>("Ticks").Value);
        }

        protected override void OnEntityUpdate()
        {
            base.OnEntityUpdate();

            // Gravity adds 0.08 of downward motion each tick before the move.
            Motion = new Vector3(Motion.x, Motion.y - 0.08f, Motion.z);
            MovingEntityComponent.MoveEntity(Motion.x, Motion.y, Motion.z);

            if (_isActive)
            {
                // The count is compared before it is decremented: with 80 it explodes on the 81st
                // active update, after seeing 80 down to 0.
                var ticks = TicksToExplosion--;
                if (ticks <= 0)
                {
                    // The position is taken before the explosion and destroy, for the event sent
                    // below.
                    var localPosition = Chunk.ToLocalPosition(Position);
                    _explosionService.DoExplosion(this, 3f);
                    _processEventService.ProcessExplosionEvent(new protocol.pExplosionEvent()
                    {
                        position = new protocol.pMapPosition()
                        {
                            chunk_position = new protocol.pChunkPosition()
                            {
                                x = ChunkPosition.X,
                                z = ChunkPosition.Z
                            },
                            x = localPosition.x,
                            y = localPosition.y,
                            z = localPosition.z
                        }
                    });

                    OnDestroy();
                }
            }
        }
    }
}
