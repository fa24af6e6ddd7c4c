/*
 * Breeding task. An animal in love finds the nearest partner it can mate with inside an 8-block
 * box and walks toward it on each update. Once 60 updates have passed, it spawns a child if the
 * two are within 3 blocks. ShouldExecute stores the partner, UpdateTask counts _spawnBabyDelay and
 * calls SpawnBaby, and ResetTask clears both so the next run starts from zero.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIMate : EntityAIBase, IEntityAIMate
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private IAgeableEntity _animal;
        private int _spawnBabyDelay;
        private IAgeableEntity _targetMate;
        
        public EntityAIMate(IEntityPhysicsService entityPhysicsService)
        {
            _entityPhysicsService = entityPhysicsService;
        }

        public override bool ContinueExecuting()
        {
            // The task stops when the partner dies or leaves love mode, or when the counter
            // reaches 60. From 60 on it reports finished whether or not a child was born.
            return _targetMate != null && _targetMate.IsAlive && _targetMate.Breeding.IsInLove && _spawnBabyDelay < 60;
        }

        public override void ResetTask()
        {
            base.ResetTask();
            _targetMate = null;
            _spawnBabyDelay = 0;
        }

        public override bool ShouldExecute()
        {
            if (!_animal.Breeding.IsInLove)
            {
                return false;
            }
            _targetMate = GetNearbyMate();
            return _targetMate != null;
        }

        public override void UpdateTask()
        {
            if (_targetMate == null)
                return;

            Mob.PathNavigate.TryMoveToEntityLiving(_targetMate, Mob.Speed);
            ++_spawnBabyDelay;

            // 9.0 is a squared distance, i.e. 3 blocks; a pair farther apart at this point gets no
            // child.
            if (_spawnBabyDelay >= 60 && Mob.GetDistanceSqrToEntity(_targetMate) < 9.0D)
            {
                SpawnBaby();
            }
        }

        public IEntityAIBase Initialize(IAgeableEntity animal)
        {
            _animal = animal;
            return base.Initialize(animal);
        }

        private AgeableEntity GetNearbyMate()
        {
            var list = _entityPhysicsService.GetEntitiesWithinAABB(typeof(AgeableEntity), _animal.BoundingBox.Expand(8.0F, 8.0F, 8.0F), false);
            float closestDistanceSqr = float.MaxValue;
            AgeableEntity entity = null;

            for (int i = 0; i < list.Count; ++i)
            {
                var candidate = list[i] as AgeableEntity;

                // CanMateWith does the compatibility check. The strict < keeps the first of
                // several equally distant partners.
                if (candidate != null && _animal.Breeding.CanMateWith(candidate) && _animal.GetDistanceSqrToEntity(candidate) < closestDistanceSqr)
                {
                    entity = candidate;
                    closestDistanceSqr = _animal.GetDistanceSqrToEntity(candidate);
                }
            }

            return entity;
        }

        private void SpawnBaby()
        {
            // If CreateChild returns null, everything below is skipped, including the cooldowns.
            IAgeableEntity child = _animal.CreateChild(_targetMate);

            if (child != null)
            {
                // The child is placed at this animal's position and given a fresh id before its
                // growing age and optional taming are set. It is handed to the physics service
                // only at the end, once fully set up.
                child.SetPositionAndBounds(Mob.Position);
                child.Initialize(MapEntityIdGenerator.NextId, Mob.Position, Mob.Rotation.y, Mob.SingleplayerEntityType, true);
                child.Age.GrowingAge = 24000;

                // Both parents enter cooldown only when a child was actually made.
                _animal.Breeding.StartCooldown();
                _targetMate.Breeding.StartCooldown();

                var tameable = child as ITameableEntity;

                if (tameable != null)
                {
                    // This is reached only for tameable children; the parent is then cast to
                    // ITameableEntity and passed in.
                    tameable.SetTame((ITameableEntity)_animal);
                }

                _entityPhysicsService.AddEntity(child);
            }
        }
    }
}
