/*
 * Defines a skeleton that fights at range. Shared static lists supply its normal and rare drops.
 * AttackEntityWithRangedAttack launches an arrow through the physics service and plays the bow
 * animation. Initialize may switch the skin based on one biome sample from the current chunk and
 * on sky access. Creative mode gets movement and looking tasks only; survival adds sun avoidance,
 * fleeing wolves, ranged attack and targeting of players and iron golems.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Skeleton : AggresiveMob, ISkeleton, IRangedAttackMob
    {
        /// <summary>
        /// Compared against Random.Range(0, 100), which yields 0..99. The test "&lt;= 80" therefore
        /// passes for 81 values, an 81% chance of skin 3.
        /// </summary>
        private const int ChanceSpawnStrySkin = 80;
        private readonly IMobAITaskFactory _mobAiTaskFactory;
        private readonly IEntityPhysicsService _entityPhysicsService;

        public Skeleton(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory,
            IEntityPhysicsService entityPhysicsService, ILivingEntityCompositor compositor) : base(map, toolsService,
            mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            _entityPhysicsService = entityPhysicsService;
            // Called once per skeleton at construction, before Initialize; Spider does the same.
            StatusEffectsFactory.SetReversal();
        }

        /// <summary>
        /// One list shared by every skeleton and returned as-is by Drops, so it must be treated as
        /// read-only.
        /// </summary>
        private static readonly List<Drop> DropCache = new List<Drop>
        {
            new Drop(new ItemKey(352), 100, 0, 2),
            new Drop(new ItemKey(262), 100, 0, 2),
            new Drop(new ItemKey(348), 5, 3),
            new Drop(new ItemKey(369), 5, 1),
            new Drop(new ItemKey(372), 5, 1)
        };

        private static readonly List<Drop> RareDropsChache = new List<Drop>
        {
            new Drop(new ItemKey(265)),
            new Drop(new ItemKey(391)),
            new Drop(new ItemKey(392)),
            new Drop(new ItemKey(370)),
            new Drop(new ItemKey(378)),
            new Drop(new ItemKey(349)),
            new Drop(new ItemKey(349, 1)),
            new Drop(new ItemKey(349, 2)),
            new Drop(new ItemKey(349, 3))
        };

        protected override List<Drop> Drops
        {
            get { return DropCache; }
        }

        protected override List<Drop> RareDrops
        {
            get { return RareDropsChache; }
        }

        public void AttackEntityWithRangedAttack(ISingleplayerEntity livingEntity)
        {
            // The offset points from this skeleton to the target. Unity returns a zero vector when
            // normalizing a zero offset, so a target at the same position gives no real direction.
            var vector3 = livingEntity.Position - Position;
            var normalized = vector3.normalized;
            var quaternion = Quaternion.LookRotation(vector3);
            // The arrow starts at 80% of body height plus half a unit toward the target. With
            // Height 1.99 that is about 1.59 above Position.
            var position = Position + (Vector3.up*Height*0.8f + vector3.normalized*0.5f);
            // Pitch and yaw come from the look rotation's Euler angles, and this skeleton's Id is
            // passed with the arrow.
            _entityPhysicsService.CreateThrowingEntity(EntityType.Arrow, position, normalized, quaternion.eulerAngles.x, quaternion.eulerAngles.y, Id, false);
            SetAnimation(pMobAnimation.MobAnimationBowPull);
        }

        public override float Height
        {
            get { return 1.99f; }
        }

        public override float Width
        {
            get { return 0.6f; }
        }

        public override bool IsAfraidOfSunlight
        {
            get { return true; }
        }

        public override float MaxHealth
        {
            get { return 20f; }
        }

        public override bool IsAiEnabled
        {
            get { return true; }
        }

        public override byte SkinCount
        {
            get { return 5; }
        }

        public override EntityType EntityType
        {
            get { return EntityType.Skeleton; }
        }

        public override void Initialize(long id, Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            MoveSpeed = 0.23f;
            PathNavigate.CanPassClosedWoodenDoors = true;
            // Chunks without biome data keep the base skin. Only the biome at column [15][15] of
            // the chunk is checked, not the column the skeleton stands in.
            if (Map.GetChunk(ChunkPosition).Biomes != null)
            {
                var num = Map.GetChunk(ChunkPosition).Biomes[15][15];
                // In these three biomes, and only under open sky, the skin becomes 3 with 81%
                // chance; otherwise Range(0, 3) picks 0, 1 or 2.
                if (num == 12 || num == 13 || num == 140)
                    if (Map.CanBlockSeeTheSky(Position3I))
                        SkinId = (byte) (UnityEngine.Random.Range(0, 100) <= ChanceSpawnStrySkin ? 3 : UnityEngine.Random.Range(0, 3));
            }
        }

        protected override int HeadMetadata { get { return 0; } }
        protected override bool CanDropHead { get { return true; } }

        /// <summary>
        /// Creative mode registers no attack or target tasks, so the skeleton only moves and looks
        /// around. Two tasks share priority 7.
        /// </summary>
        protected override void InitCreativeAI()
        {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIRestrictSun().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIFleeSun().Initialize(this));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10f));
            Tasks.AddTask(7,
                _mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8f));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(0, _mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIRestrictSun().Initialize(this));
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIFleeSun().Initialize(this));
            // Wolf avoidance shares priority 2 with sun fleeing.
            Tasks.AddTask(2, _mobAiTaskFactory.CreateEntityAIAvoidEntity().Initialize(this, typeof(IWolf), 6f));
            // Arrow attack is set up with 20 and 16f, the same 16-unit range used by the target
            // tasks below.
            Tasks.AddTask(3, _mobAiTaskFactory.CreateEntityAIArrowAttack().Initialize(this, 20, 16f));
            Tasks.AddTask(6, _mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10f));
            Tasks.AddTask(7,
                _mobAiTaskFactory.CreateEntityAIWatchClosest()
                    .Initialize(this, typeof(SurvivalSingleplayerPlayer), 8f));
            Tasks.AddTask(7, _mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            TargetTasks.AddTask(1, _mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTarget()
                    .Initialize(this, typeof(ISingleplayerPlayer), 16f, 0, true));
            TargetTasks.AddTask(2,
                _mobAiTaskFactory.CreateEntityAINearestAttackableTarget()
                    .Initialize(this, typeof(IIronGolem), 16f, 0, true));
        }
    }
}
