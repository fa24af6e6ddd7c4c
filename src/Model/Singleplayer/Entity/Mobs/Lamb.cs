/*
 * Models the young sheep, which reports lamb size and lamb type while it is a child and falls back
 * to the Sheep values once grown. Its own task set follows a parent and eats grass but has no
 * mating task. GrowingUp discards that set and installs the adult Sheep tasks instead.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Lamb : Sheep, ILamb
    {
        public Lamb(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory, 
            ILivingEntityCompositor compositor)
            : base(map, toolsService, mobAiTaskFactory, singleplayerEntityFactory, compositor)
        {

        }

        public override float Height
        {
            // The 0.7 applies only while IsChild is true; after that, Sheep's size is used.
            get { return IsChild ? 0.7f : base.Height; }
        }

        public override float Width
        {
            get { return IsChild ? 0.7f : base.Width; }
        }

        public override EntityType EntityType
        {
            get { return IsChild ? EntityType.Lamb : base.EntityType; }
        }

        public override void GrowingUp()
        {
            // A fresh list keeps child tasks from running next to the adult ones.
            // base.InitializeAI then fills it with the Sheep set rather than this override.
            Tasks = new EntityAITasks();
            base.InitializeAI();
        }

        protected override void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(4, MobAiTaskFactory.CreateEntityAIFollowParent().Initialize(this));
            Tasks.AddTask(5, MobAiTaskFactory.CreateEntityAIEatGrass().Initialize(this));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6f));
            Tasks.AddTask(8, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }
    }
}
