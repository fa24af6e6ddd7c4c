/*
 * Random wandering. Each check rolls roughly 1 in (100 / chance), which is 1 in 80 by default. On
 * success it asks for a random target using ranges 10 and 7 and stores it. StartExecuting walks
 * there, and the task lasts until the pathfinder has no path.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;

using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIWander : EntityAIBase, IEntityAIWander
    {
        private readonly IRandomPositionGenerator _randomPositionGenerator;

        private float _chance;

        private Vector3 _position;

        public EntityAIWander(IRandomPositionGenerator randomPositionGenerator)
        {
            _randomPositionGenerator = randomPositionGenerator;
            MutexBits = 1;
        }

        public IEntityAIBase Initialize(IMob mob, float chance = 1.25f)
        {
            _chance = chance;
            return base.Initialize(mob);
        }

        public override bool ShouldExecute()
        {
            // Example: chance 1.25 gives Range(0, 80), a 1-in-80 hit; a chance above 100 makes the
            // bound 0, and Unity's int Range(0, 0) returns 0, so the roll always passes.
            if (UnityEngine.Random.Range(0, (int)(100 / _chance)) != 0)
            {
                return false;
            }

            Vector3? randomResult = _randomPositionGenerator.FindRandomTarget(Mob, 10, 7, false);

            if (!randomResult.HasValue)
            {
                return false;
            }

            // Stored for StartExecuting, which runs only after this check returned true.
            _position = randomResult.Value;

            return true;
        }

        public override bool ContinueExecuting()
        {
            return !Mob.PathNavigate.NoPath();
        }

        public override void StartExecuting()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Start EntityAIWander: " + Mob.Id);
            Mob.PathNavigate.TryMoveToXYZ(_position.x, _position.y, _position.z, Mob.Speed);
        }
    }
}
