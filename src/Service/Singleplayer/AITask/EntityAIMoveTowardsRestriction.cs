/*
 * Sends a mob back toward its home area. When the mob is outside its home distance, ShouldExecute
 * asks the random position generator for a block toward the home position and stores it.
 * StartExecuting paths there at the speed given to Initialize, and the task lasts while navigation
 * has a path.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAIMoveTowardsRestriction : EntityAIBase, IEntityAIMoveTowardsRestriction
    {
        private readonly IRandomPositionGenerator _randomPositionGenerator;
        private float _movePosX;
        private float _movePosY;
        private float _movePosZ;
        private float _movementSpeed;
        
        public EntityAIMoveTowardsRestriction(IRandomPositionGenerator randomPositionGenerator)
        {
            _randomPositionGenerator = randomPositionGenerator;
            MutexBits = 1;
        }

        public IEntityAIBase Initialize(IMob mob, float speed)
        {
            _movementSpeed = speed;
            return Initialize(mob);
        }

        public override bool ShouldExecute()
        {
            if (Mob.IsWithinHomeDistance(Mob.Position3I))
            {
                return false;
            }

            // This is reached only outside home distance. The home position is read with .Value,
            // so it has to be set whenever execution gets here.
            Planet.Tools.Map.Vector3i pos = Mob.HomePosition.Value;

            Vector3? test = _randomPositionGenerator.FindRandomTargetBlockTowards(Mob, 16, 7, (Vector3)pos, false);

            // If no block is found, the task does not start this time.
            if (test == null)
            {
                return false;
            }

            _movePosX = test.Value.x;
            _movePosY = test.Value.y;
            _movePosZ = test.Value.z;
            return true;
        }

        public override bool ContinueExecuting()
        {
            return !Mob.PathNavigate.NoPath();
        }

        public override void StartExecuting()
        {
            Mob.PathNavigate.TryMoveToXYZ(_movePosX, _movePosY, _movePosZ, _movementSpeed, false, false);
        }
    }
}
