/*
 * Variant of the nearest-attackable-target task that only seeks or keeps a target while the light
 * at the mob's block is at or below the threshold given to Initialize. Both checks test the light
 * first, so the base task's chance roll and entity scan run only in places dark enough.
 */
using System;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.AITask
{
    public class EntityAINearestAttackableTargetByLightLevel : EntityAINearestAttackableTarget, IEntityAINearestAttackableTargetByLightLevel
    {
        private readonly ISunLightService _sunLightService;
        private readonly ILightCalculationService _lightCalculationService;
        private int _lightLevel;

        public EntityAINearestAttackableTargetByLightLevel(ISingleplayerPlayerHolder singleplayerPlayerHolder, ILightCalculationService lightCalculationService, ISunLightService sunLightService, IEntityPhysicsService entityPhysicsService) : base(singleplayerPlayerHolder, entityPhysicsService)
        {
            _lightCalculationService = lightCalculationService;
            _sunLightService = sunLightService;
        }

        public IEntityAIBase Initialize(IMob mob, Type type, float distance, int chance, bool shouldCheckSight, int lightLevel)
        {
            _lightLevel = lightLevel;

            return Initialize(mob, type, distance, chance, shouldCheckSight);
        }

        public override bool ShouldExecute()
        {
            return (GetAlphaBlockLightLevel(Mob.Position3I) <= _lightLevel) && base.ShouldExecute();
        }

        public override bool ContinueExecuting()
        {
            return (GetAlphaBlockLightLevel(Mob.Position3I) <= _lightLevel) && base.ContinueExecuting();
        }

        private byte GetAlphaBlockLightLevel(Vector3i position)
        {
            // 15 stands for full light. It is kept when the sun offset is zero and the block can
            // see the sky.
            byte lightLevel = 15;

            if (_sunLightService.CurrentLightLevelOffset != 0.0f || !_lightCalculationService.CanBlockSeeTheSky(position))
            {
                BlockData data = Mob.Map.GetBlockData(position);

                // A non-transparent block at the mob's position also reads as 15.
                if(!data.IsTransparent)
                {
                    return 15;
                }

                // The result is the brightest of sky light plus the sun offset and block light,
                // floored at 0 and truncated to a byte. For example, SkyLight 15, offset -11 and
                // BlockLight 2 give max(0, 4, 2) = 4.
                lightLevel = (byte)Mathf.Max(0, data.SkyLight + _sunLightService.CurrentLightLevelOffset, data.BlockLight);
            }

            return lightLevel;
        }
    }
}
