/*
 * Sends a burning mob into shade during the day. ShouldExecute requires daytime, fire, open sky
 * over the mob's block, and a shelter candidate. StartExecuting raises the speed modifier and
 * walks there. UpdateTask picks a new shelter whenever the path is gone or ends under open sky.
 * The task runs as long as a path exists, and ResetTask lowers the speed modifier again.
 */
using System;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Tools;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public  class EntityAIFleeSun : EntityAIBase, IEntityAIFleeSun
    {
        private float _shelterX;
        private float _shelterY;
        private float _shelterZ;

        private readonly IToolsService _toolsService;

        public EntityAIFleeSun(IToolsService toolsService)
        {
            _toolsService = toolsService;
            MutexBits = 1;
        }

        public override bool ContinueExecuting()
        {
            return !Mob.PathNavigate.NoPath();
        }

        public override void ResetTask()
        {
            base.ResetTask();
            Mob.SpeedModifier.Minus(1f);
        }

        public override bool ShouldExecute()
        {
            var result = true;
            if (!_toolsService.TimeController.IsDay)
            {
                result = false;
            }
            else if (!Mob.Burning.IsBurning)
            {
                result = false;
            }
            else if (!Mob.Map.CanBlockSeeTheSky(Vector3i.Unity2MapPosition(Mob.Position)))
            {
                result = false;
            }
            else
            {
                var vec3D = FindPossibleShelter();

                // A candidate equal to Vector3i.Zero is treated as no shelter found.
                if (vec3D == Vector3i.Zero)
                {
                    result = false;
                }
                else
                {
                    _shelterX = vec3D.X;
                    _shelterY = vec3D.Y;
                    _shelterZ = vec3D.Z;
                }
            }
            return result;
        }

        public override void StartExecuting()
        {
            SLogger.Log(SLogger.LogComponents.Mobs, () => "Start EntityAiFleeSun: " + Mob.Id + " pos: " + new Vector3(_shelterX, _shelterY,_shelterZ) );
            Mob.SpeedModifier.Plus(1f);
            Mob.PathNavigate.TryMoveToXYZ(_shelterX, _shelterY, _shelterZ, Mob.Speed, true, false);
        }

        public override void UpdateTask()
        {
            // Checking the final path point also catches paths that still exist but end in
            // sunlight.
            if (Mob.PathNavigate.CurrentPath == null || Mob.Map.CanBlockSeeTheSky((Vector3i)Mob.PathNavigate.CurrentPath.FinalPathPoint.PointVec))
            {
                var position = FindPossibleShelter();
                _shelterX = position.X;
                _shelterY = position.Y;
                _shelterZ = position.Z;
                Mob.PathNavigate.TryMoveToXYZ(_shelterX, _shelterY, _shelterZ, Mob.Speed, true, true);
            }
        }

        /// <summary>
        /// Tries up to ten spots, widening the x and z spread with each try: for idx 1, Unity's
        /// Range(-1, 1) gives -1 or 0, and for idx 10 it gives -10 to 9. y varies from -3 to 2 on
        /// every try. A spot is accepted when it cannot see the sky and its path weight is
        /// negative. The tenth spot is returned whatever it is.
        /// </summary>
        private Vector3i FindPossibleShelter()
        {
            for (var idx = 1; idx <= 10; idx++)
            {
                var x = Mob.Position3I.X + UnityEngine.Random.Range(-idx, idx);
                var y = Mob.Position3I.Y + UnityEngine.Random.Range(0, 6) - 3;
                var z = Mob.Position3I.Z + UnityEngine.Random.Range(-idx, idx);
                if (!Mob.Map.CanBlockSeeTheSky(x, y, z) && Mob.GetBlockPathWeight(x, y, z) < 0.0f || idx == 10)
                {
                    return new Vector3i(x, y, z);
                }
            }
            return Vector3i.Zero;
        }
    }
}
