/*
 * Extends the plain fireball into one that deals 6 damage, lives for a limited number of updates
 * and explodes when destroyed normally. On a non-kill destroy it runs the explosion through
 * IExplosionService and reports it to the event pipeline with the chunk and in-chunk position. It
 * then hands over to the base teardown. When its update count runs out it destroys itself as
 * killed, which skips the explosion.
 */
using protocol;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity
{
    public class SingleplayerGhastFireball : SingleplayerFireball, ISingleplayerGhastFireball
    {
        private readonly IExplosionService _explosionService;
        private readonly IProcessEventService _processEventService;
        /// <summary>
        /// Counts OnEntityUpdate calls since creation; nothing outside this class touches it.
        /// </summary>
        private int                           _ticks;

        public SingleplayerGhastFireball(IMap map, IToolsService toolsService, IMovingProjectileEntityComponent movingProjectileEntityComponent, IEntityPhysicsService entityPhysicsService,
            IExplosionService explosionService,
            IProcessEventService processEventService) :
            base(map, toolsService, movingProjectileEntityComponent, entityPhysicsService)
        {
            _explosionService = explosionService;
            _processEventService = processEventService;
        }

        public override EntityType EntityType { get { return EntityType.GhastFireball; } }
        protected override int GetDamage(ISingleplayerEntity target, bool playerShooting)
        {
            return 6;
        }

        protected override void OnDestroy(bool killed = false)
        {
            // The killed flag decides whether the fireball blows up; the timeout path passes true
            // and so vanishes silently.
            if (!killed)
            {
                var localPos = Chunk.ToLocalPosition(Position);
                // The fireball itself is passed as the explosion source, with a strength value of
                // 2.
                _explosionService.DoExplosion(this, 2f);
            
                // The event carries the chunk's X and Z plus the local position computed above, so
                // a receiver needs both parts to rebuild the world coordinate.
                _processEventService.ProcessExplosionEvent(new pExplosionEvent
                {
                    position = new pMapPosition
                    {
                        chunk_position = new pChunkPosition
                        {
                            x = ChunkPosition.X,
                            z = ChunkPosition.Z
                        },
                        x = localPos.x,
                        y = localPos.y,
                        z = localPos.z
                    }
                });
            }

            // Runs for both outcomes and after the explosion, so base cleanup comes last.
            base.OnDestroy(killed);
        }

        #region overrides of SingleplayerFireball

        protected override void OnEntityUpdate()
        {
            // The post-increment compares the old count: calls seeing 0 to 60 move the fireball
            // normally, and the 62nd call, seeing 61, destroys it.
            if (_ticks++ > 60)
            {
                OnDestroy(true);
                return;
            }

            base.OnEntityUpdate();
        }

        #endregion
    }
}
