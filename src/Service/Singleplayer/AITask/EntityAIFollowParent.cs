/*
 * Makes a young animal walk after the nearest adult of its parent type. ShouldExecute picks that
 * adult and stores it in _parentAnimal. StartExecuting zeroes the repath counter, and UpdateTask
 * then re-issues a move order every 10 updates. ContinueExecuting ends the task once the adult
 * dies, the young animal grows up, or the gap leaves the 3 to 16 block band, and ResetTask then
 * forgets the adult. Initialize has to run first, since every method reads _childAnimal.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer.Physics;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIFollowParent : EntityAIBase, IEntityAIFollowParent
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private IAgeableEntity _childAnimal;
        private IAgeableEntity _parentAnimal;
        private int _repeatCountTick;

        public EntityAIFollowParent(IEntityPhysicsService entityPhysicsService)
        {
            _entityPhysicsService = entityPhysicsService;
        }

        public override bool ContinueExecuting()
        {
            if (_parentAnimal == null || !_parentAnimal.IsAlive || !_childAnimal.IsChild)
            {
                return false;
            }
            else
            {
                float distanceSqr = _childAnimal.GetDistanceSqrToEntity(_parentAnimal);
                // These are squared distances: 9 and 256 are 3 and 16 blocks. The child stops
                // following once it is within 3 blocks of the adult or has fallen more than 16
                // blocks behind.
                return distanceSqr >= 9.0F && distanceSqr <= 256.0F;
            }
        }

        public override void ResetTask()
        {
            base.ResetTask();
            _parentAnimal = null;
        }

        public override bool ShouldExecute()
        {
            if (_childAnimal.Age.IsChild == false)
            {
                return false;
            }
            // The search box reaches 8 blocks sideways and 4 up or down from the child's own
            // bounds; each young animal's class derives from its adult's.
            var list = _entityPhysicsService.GetEntitiesWithinAABB(_childAnimal.GetType().BaseType, _childAnimal.BoundingBox.Expand(8.0F, 4.0F, 8.0F), false);
            IAgeableEntity closestEntity = null;
            float distanceSqr = float.MaxValue;

            for (int i = 0; i < list.Count; ++i)
            {
                // The cast assumes every entity the query returns is an AgeableEntity.
                AgeableEntity entityTarget = (AgeableEntity)list[i];

                if (entityTarget.IsChild == false)
                {
                    float targetDistanceSqr = _childAnimal.GetDistanceSqrToEntity(entityTarget);

                    // Because the test is <=, the later entry in the list wins when two adults are
                    // equally far away.
                    if (targetDistanceSqr <= distanceSqr)
                    {
                        distanceSqr = targetDistanceSqr;
                        closestEntity = entityTarget;
                    }
                }
            }

            if (closestEntity == null)
            {
                return false;
            }
            else if (distanceSqr < 9.0F)
            {
                // An adult already within 3 blocks (squared 9) needs no following, so the task
                // does not start and no parent is stored.
                return false;
            }
            else
            {
                _parentAnimal = closestEntity;
                return true;
            }
        }

        public override void StartExecuting()
        {
            _repeatCountTick = 0;
        }

        public override void UpdateTask()
        {
            // This is a pre-decrement. After StartExecuting sets 0, the first update gives -1 and
            // paths at once. After that, 10 is stored and the counter runs 9, 8 … 0, so a new path
            // is requested every 10 updates.
            if (--_repeatCountTick <= 0)
            {
                if (_parentAnimal == null)
                {
                    return;
                }
                _repeatCountTick = 10;
                _childAnimal.PathNavigate.TryMoveToEntityLiving(_parentAnimal, Mob.Speed);
            }
        }

        public IEntityAIFollowParent Initialize(IAgeableEntity animalEntity)
        {
            base.Initialize(animalEntity);
            _childAnimal = animalEntity;
            return this;
        }
    }
}
