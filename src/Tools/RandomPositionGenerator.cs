using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// Picks a block for a creature to walk to: a random one within the given horizontal and
    /// vertical reach, inside the creature's home area, and on the side of a given direction when
    /// there is one. With isFall the block may hang over a drop, since the creature can fall to
    /// the ground below; otherwise it must stand on solid ground. The point returned is the
    /// middle of the block's floor; null when none was found in a few tries.
    /// </summary>
    public class RandomPositionGenerator : IRandomPositionGenerator
    {
        private const int Attempts = 10;

        private readonly IMap _map;
        private readonly System.Random _random = new System.Random();

        public RandomPositionGenerator(IMap map)
        {
            _map = map;
        }

        public Vector3? FindRandomTargetBlockAwayFrom(ILivingEntity livingEntity, int x, int z, Vector3 position, bool isFall = true)
        {
            return Find(livingEntity, x, z, livingEntity.Position - position, isFall);
        }

        public Vector3? FindRandomTargetBlockTowards(IMob mob, int x, int z, Vector3 targetPosition, bool isFall = true)
        {
            return Find(mob, x, z, targetPosition - mob.Position, isFall);
        }

        public Vector3? FindRandomTarget(IMob mob, int x, int z, bool isFall = true)
        {
            return Find(mob, x, z, null, isFall);
        }

        private Vector3? Find(ILivingEntity entity, int horizontal, int vertical, Vector3? direction, bool isFall)
        {
            int originX = Mathf.FloorToInt(entity.Position.x);
            int originY = Mathf.FloorToInt(entity.Position.y);
            int originZ = Mathf.FloorToInt(entity.Position.z);
            for (int attempt = 0; attempt < Attempts; attempt++)
            {
                int dx = _random.Next(-horizontal, horizontal + 1);
                int dy = _random.Next(-vertical, vertical + 1);
                int dz = _random.Next(-horizontal, horizontal + 1);
                if (direction.HasValue && dx * direction.Value.x + dz * direction.Value.z < 0f)
                {
                    continue;
                }
                var target = new Vector3i(originX + dx, originY + dy, originZ + dz);
                if (!entity.IsWithinHomeDistance(target) || !IsStandable(target, isFall))
                {
                    continue;
                }
                return new Vector3(target.X + 0.5f, target.Y, target.Z + 0.5f);
            }
            return null;
        }

        /// <summary>
        /// The block and the one above it leave room for a body; unless falling is allowed, the
        /// block below carries it.
        /// </summary>
        private bool IsStandable(Vector3i position, bool isFall)
        {
            if (position.Y < 1 || position.Y + 1 >= Chunk.SIZE_Y)
            {
                return false;
            }
            if (_map.GetBlockData(position.X, position.Y, position.Z).IsObstacle ||
                _map.GetBlockData(position.X, position.Y + 1, position.Z).IsObstacle)
            {
                return false;
            }
            return isFall || _map.GetBlockData(position.X, position.Y - 1, position.Z).IsObstacle;
        }
    }
}
