/*
 * Makes a mob run from the nearest entity of a watched type. ShouldExecute finds that entity and
 * plans a path to a random spot away from it. StartExecuting raises the speed modifier and follows
 * that path, and UpdateTask picks a fresh spot whenever navigation runs out of path. ResetTask
 * lowers the speed again and clears the stored path and entity. Initialize(mob, type, distance)
 * has to run first, since every step reads Mob, the watched type and the distance.
 */
using System;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIAvoidEntity : EntityAIBase, IEntityAIAvoidEntity
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly IRandomPositionGenerator _randomPositionGenerator;
        /// <summary>
        /// Set to 100 by StartExecuting and decremented by each UpdateTask. ContinueExecuting
        /// ignores distance entirely, so 100 UpdateTask calls bring this to zero and end the
        /// flight.
        /// </summary>
        private int _avoidTimer;
        private float _distance;
        private Path.IPathEntity _pathEntity;

        private Type _watchedClassType;
        /// <summary>
        /// Set by ShouldExecute and nulled by ResetTask. UpdateTask reads its position, so it
        /// relies on ShouldExecute having found an entity before StartExecuting.
        /// </summary>
        protected ILivingEntity ClosestEntity;
        private ISingleplayerPlayer _player;

        public EntityAIAvoidEntity(IEntityPhysicsService entityPhysicsService, IRandomPositionGenerator randomPositionGenerator, ISingleplayerPlayerHolder singleplayerPlayerHolder)
        {
            _entityPhysicsService = entityPhysicsService;
            _randomPositionGenerator = randomPositionGenerator;
            _player = singleplayerPlayerHolder.Player;
        }

        public IEntityAIAvoidEntity Initialize(IMob mob, Type classType, float distance)
        {
            Initialize(mob);
            _watchedClassType = classType;
            _distance = distance;
            MutexBits = 1;
            return this;
        }

        public override bool ContinueExecuting()
        {
            return _avoidTimer > 0;
        }

        public override void ResetTask()
        {
            // Undoes the Plus(1f) from StartExecuting, so the modifier returns to its earlier
            // value.
            Mob.SpeedModifier.Minus(1f);
            base.ResetTask();
            _pathEntity = null;
            ClosestEntity = null;
        }

        public override bool ShouldExecute()
        {
            var result = false;

            // When watching the player type, the single player is taken only within _distance;
            // _distance also bounds the search for other types.
            if (_watchedClassType == typeof(ISingleplayerPlayer))
            {
                // The test is <=, so with _distance 8 a player exactly 8 units away is taken.
                ClosestEntity = _player != null && Vector3.Distance(_player.Position, Mob.Position) <= _distance ? _player : null;
            }
            else
            {
                // The box grows by _distance on x and z but only by 3 vertically. The `as` cast
                // yields null for a match that is not an ILivingEntity, and then the task does not
                // start.
                ClosestEntity = _entityPhysicsService.FindNearestEntityWithinAABB(_watchedClassType, Mob.BoundingBox.Expand(_distance, 3, _distance), Mob) as ILivingEntity;
            }

            if (ClosestEntity != null)
            {
                var vec3D = _randomPositionGenerator.FindRandomTargetBlockAwayFrom(Mob, 9, 4, ClosestEntity.Position, true);
                if (vec3D != null)
                {
                    // x and z are floored while y is only cast, which truncates toward zero; for y
                    // = -1.5 the cast gives -1 where flooring would give -2.
                    _pathEntity = Mob.PathNavigate.GetPathToXYZ(MathU.FloorToInt(vec3D.Value.x), (int)vec3D.Value.y, MathU.FloorToInt(vec3D.Value.z), true);
                    result = true;
                }
            }
            return result;
        }

        public override void StartExecuting()
        {
            _avoidTimer = 100;
            Mob.SpeedModifier.Plus(1f);
            Mob.PathNavigate.SetPath(_pathEntity, Mob.Speed, false);
        }

        public override void UpdateTask()
        {
            _avoidTimer--;

            if (!Mob.PathNavigate.NoPath())
                return;

            var vec3D = _randomPositionGenerator.FindRandomTargetBlockAwayFrom(Mob, 9, 4, ClosestEntity.Position, true);

            if (vec3D == null)
                return;

            Mob.PathNavigate.TryMoveToXYZ(vec3D.Value.x, vec3D.Value.y, vec3D.Value.z, Mob.Speed, false, true);
        }
    }
}
