/*
 * Hostile tall mob that carries certain blocks, teleports, and takes water damage through a
 * compositor component. IsBlockCarriable checks a block against a fixed set of id and metadata
 * keys. TeleportRandomly and TeleportToEntity both turn a target column into a chunk position and
 * a local position, take the ground height from that chunk's height map, and go through
 * TeleportTo. TeleportTo moves the entity and then tells the physics service. Initialize, Enable
 * and Disable switch the water damage component before the base class.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Enderman : AggresiveMob, IEnderman
    {
        /// <summary>
        /// Membership is checked by exact key. For example, a block with id 3 and metadata 1
        /// matches, but id 3 with metadata 3 does not.
        /// </summary>
        private static readonly HashSet<ItemKey> CarriableBlocks = new HashSet<ItemKey>
        {
            new ItemKey(3), new ItemKey(3, 1), new ItemKey(3, 2), new ItemKey(2), new ItemKey(13), new ItemKey(103), new ItemKey(86), new ItemKey(110),
            new ItemKey(40), new ItemKey(39), new ItemKey(12), new ItemKey(12, 1), new ItemKey(46), new ItemKey(87), new ItemKey(81), new ItemKey(82),
            new ItemKey(38), new ItemKey(38, 1), new ItemKey(38, 2), new ItemKey(38, 3), new ItemKey(38, 4), new ItemKey(38, 5), new ItemKey(38, 6),
            new ItemKey(38, 7), new ItemKey(38, 8)
        };


        /// <summary>
        /// Static and shared by every Enderman through Drops, like RareDropsCache below.
        /// </summary>
        private static readonly List<Drop> DropCache = new List<Drop>(){new Drop(new ItemKey(348, 0), 5, 3),
            new Drop(new ItemKey(369, 0), 5, 1),
            new Drop(new ItemKey(372, 0), 5, 1)};

        private static readonly List<Drop> RareDropsCache = new List<Drop>(){new Drop(new ItemKey(265, 0)),
            new Drop(new ItemKey(391, 0)),
            new Drop(new ItemKey(392, 0)),
            new Drop(new ItemKey(370, 0)),
            new Drop(new ItemKey(378, 0)),
            new Drop(new ItemKey(349, 0)),
            new Drop(new ItemKey(349, 1)),
            new Drop(new ItemKey(349, 2)),
            new Drop(new ItemKey(349, 3))};

        private readonly IMobAITaskFactory _mobAiTaskFactory;
        private readonly IEntityPhysicsService _entityPhysicsService;

        public Enderman(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, 
            ILivingEntityCompositor compositor, IEntityPhysicsService entityPhysicsService) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            _entityPhysicsService = entityPhysicsService;
        }

        protected override List<Drop> Drops
        {
            get
            {
                return DropCache;
            }
        }


        protected override List<Drop> RareDrops
        {
            get
            {
                return RareDropsCache;
            }
        }

        /// <summary>
        /// Nullable.
        /// </summary>
        public BlockData? BlockInHand { get; set; }

        /// <summary>
        /// Fetched from the compositor on every access rather than cached in a field.
        /// </summary>
        public ISingleplayerWaterDamage SingleplayerWaterDamage { get { return this.Compositor.GetComponent<SingleplayerWaterDamage>(); } }
        public override float Height => 2.9F;
        public override float Width => 0.6F;
        public override float MaxHealth => 10;
        public override bool IsAiEnabled => true;
        public override EntityType EntityType => EntityType.Enderman;

        public bool IsBlockCarriable(BlockData blockData)
        {
            // Builds the key from both Id and Metadata, so a block must match an entry on both
            // values.
            return CarriableBlocks.Contains(new ItemKey(blockData.Id, blockData.Metadata));
        }

        public void TeleportRandomly()
        {
            // Only X and Z are offset, each by a Random.Next(-32, 32) roll. The Y of Position3I is
            // replaced below. For example, starting at (10, 64, 5) with rolls 20 and -7 gives the
            // column (30, -2).
            Vector3i randomPoint = Position3I + new Vector3i(Random.Next(-32, 32), 0, Random.Next(-32, 32));
            Vector2i pos = Chunk.ToChunkPosition(randomPoint);
            Vector3i localPos = Chunk.ToLocalPosition(randomPoint);
            // Uses whatever chunk Map returns for that position. The height map is indexed by
            // local X and then local Z.
            IChunk chunk = Map.GetChunk(pos);
            short num = chunk.HeightMap[localPos.X][localPos.Z];
            // The entity lands at the height map value of the chosen column.
            this.TeleportTo(new UnityEngine.Vector3(randomPoint.X, num, randomPoint.Z));
        }

        public void TeleportTo(UnityEngine.Vector3 position)
        {
            // The position is set first, so that the physics service sees the new position when it
            // is notified.
            SetPosition(position);
            _entityPhysicsService.TeleportEntity(this);
        }

        public void TeleportToEntity(ILivingEntity entity)
        {
            UnityEngine.Vector3 vector = entity.GetForward();
            // Aims one forward vector behind the target, then converts to integer block
            // coordinates.
            Vector3i vector3i = (Vector3i)(entity.Position - vector);

            Vector2i pos = Chunk.ToChunkPosition(vector3i);
            Vector3i localPos = Chunk.ToLocalPosition(vector3i);
            IChunk chunk = Map.GetChunk(pos);
            short num = chunk.HeightMap[localPos.X][localPos.Z];

            // As in TeleportRandomly, the target Y is ignored and the ground height of that column
            // is used.
            TeleportTo(new UnityEngine.Vector3(vector3i.X, num, vector3i.Z));
        }

        public override void Initialize(long id, UnityEngine.Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            // The water damage component is initialized before base.Initialize, so it is ready
            // once base initialization runs.
            this.SingleplayerWaterDamage.Initialize(this);
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
        }

        protected override void Disable()
        {
            // The component is switched before the base class in both Disable and Enable.
            SingleplayerWaterDamage.Disable();
            base.Disable();
        }

        protected override void Enable()
        {
            this.SingleplayerWaterDamage.Enable();
            base.Enable();
        }

        protected override void InitCreativeAI()
        {
            Tasks.AddTask(0, this._mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(8, this._mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(8, this._mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            // The block placing and taking tasks are in both the creative and the survival set, so
            // endermen move blocks in either mode.
            Tasks.AddTask(9, this._mobAiTaskFactory.CreatEntityAIPlaceBlock().Initialize(this));
            Tasks.AddTask(10, this._mobAiTaskFactory.CreateEntityAITakeBlock().Initialize(this));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(0, this._mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(2, this._mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, typeof(SurvivalSingleplayerPlayer), false));
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(8, this._mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(Player.SurvivalSingleplayerPlayer), 8));
            Tasks.AddTask(8, this._mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            Tasks.AddTask(9, this._mobAiTaskFactory.CreatEntityAIPlaceBlock().Initialize(this));
            Tasks.AddTask(10, this._mobAiTaskFactory.CreateEntityAITakeBlock().Initialize(this));

            // Survival targeting uses the dedicated find-player task rather than the
            // nearest-attackable-target task that Creeper uses.
            TargetTasks.AddTask(1, this._mobAiTaskFactory.CreateEntityAIFindPlayer().Initialize(this, 16, 0, true));
            TargetTasks.AddTask(2, this._mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
        }
    }
}
