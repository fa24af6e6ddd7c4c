/*
 * Hostile mob that explodes, can be charged, and can drop its head. Its normal and rare drop lists
 * are static and shared by every Creeper instance. Explode asks the explosion service for a blast,
 * using a larger power when charged, and then destroys the creeper. The charged flag is written to
 * NBT as a byte, and a value of 1 turns it back on at load. The creative task set only swims,
 * looks around, wanders and watches players. The survival set also explodes, avoids ocelots,
 * attacks, and picks player targets.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Creeper : AggresiveMob, ICreeper
    {
        /// <summary>
        /// One static list is returned by every instance's Drops. Changing its contents would
        /// change the drops of all creepers.
        /// </summary>
        private static readonly List<Drop> DropCache = new List<Drop>(){
            new Drop(new ItemKey(289, 0), 100, 0, 2),
            new Drop(new ItemKey(348, 0), 5, 0, 3),
            new Drop(new ItemKey(369, 0), 5, 0, 1),
            new Drop(new ItemKey(372, 0), 5, 0, 1)};

        /// <summary>
        /// Likewise shared across all creepers through RareDrops.
        /// </summary>
        private static readonly List<Drop> RareDropsCache = new List<Drop>(){
            new Drop(new ItemKey(265, 0)),
            new Drop(new ItemKey(391, 0)),
            new Drop(new ItemKey(392, 0)),
            new Drop(new ItemKey(370, 0)),
            new Drop(new ItemKey(378, 0)),
            new Drop(new ItemKey(349, 0)),
            new Drop(new ItemKey(349, 1)),
            new Drop(new ItemKey(349, 2)),
            new Drop(new ItemKey(349, 3))};

        private readonly IExplosionService _explosionService;

        private readonly IMobAITaskFactory _mobAiTaskFactory;

        public Creeper(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, IExplosionService explosionService, 
            ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor)
        {
            _mobAiTaskFactory = mobAiTaskFactory;
            _explosionService = explosionService;
        }

        protected override List<Drop> Drops
            =>
            DropCache;


        protected override List<Drop> RareDrops
            =>
                RareDropsCache;


        /// <summary>
        /// Can only become true, through Charge(). Nothing in this class resets it.
        /// </summary>
        public bool IsCharged { get; private set; }

        public override float MaxHealth => 20;
        public override bool IsAiEnabled => true;
        public override byte SkinCount => 2;
        public override EntityType EntityType => EntityType.Creeper;

        public void Explode()
        {
            // Charged creepers pass 2.25 instead of 1.25. Health is zeroed after the blast request
            // and before OnDestroy, so the entity is dead when it is destroyed.
            this._explosionService.DoExplosion(this, IsCharged ? 2.25F : 1.25F);
            Health = 0;
            OnDestroy(false);
        }

        public override void Initialize(long id, UnityEngine.Vector3 position, float rotation, pMapEntityType mapEntityType, bool isSurvival)
        {
            base.Initialize(id, position, rotation, mapEntityType, isSurvival);
            this.MoveSpeed = 0.43F;
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);
            // Stored as 1 or 0, because the tag holds a byte rather than a bool.
            nbtCompound.Tags.Add(new NbtByte("IsCharged", (byte)(IsCharged ? 1 : 0)));
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // Any value other than 1 leaves the creeper uncharged. The tag written by WriteEntity
            // is expected to be present.
            if (entityTag.Get<NbtByte>("IsCharged").Value == 1)
                Charge();
        }

        public void Charge()
        {
            IsCharged = true;
        }

        protected override int HeadMetadata => 4;
        protected override bool CanDropHead => true;

        protected override void InitCreativeAI()
        {
            Tasks.AddTask(0, this._mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, this._mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
            // Wander and watch-closest take the same arguments, 10 and 8, in both the creative and
            // the survival task set.
            Tasks.AddTask(2, this._mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(3, this._mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8));
        }

        protected override void InitSurvivalAI()
        {
            Tasks.AddTask(0, this._mobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, this._mobAiTaskFactory.CreateEntityAICreeperExplosion().Initialize(this));
            Tasks.AddTask(2, this._mobAiTaskFactory.CreateEntityAIAvoidEntity().Initialize(this, typeof(IOcelot), 6));
            Tasks.AddTask(3, this._mobAiTaskFactory.CreateEntityAIAttackOnCollide().Initialize(this, typeof(SurvivalSingleplayerPlayer), false));
            Tasks.AddTask(6, this._mobAiTaskFactory.CreateEntityAIWander().Initialize(this, 10));
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(SurvivalSingleplayerPlayer), 8));
            // Shares priority 7 with watch-closest. Both tasks are added at the same priority
            // number.
            Tasks.AddTask(7, this._mobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));

            // Target tasks are kept apart from movement tasks. Finding the nearest player comes
            // first, and retaliating against whoever hurt the creeper comes second.
            TargetTasks.AddTask(1,
                this._mobAiTaskFactory
                    .CreateEntityAINearestAttackableTarget()
                    .Initialize(this, typeof(ISingleplayerPlayer), 16, 0, true));
            TargetTasks.AddTask(2, this._mobAiTaskFactory.CreateEntityAIHurtByTarget().Initialize(this, false));
        }
    }
}
