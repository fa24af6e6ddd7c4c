/*
 * Models the young pig, reporting piglet size and piglet type while IsChild is true and Pig values
 * afterwards. Pig.Initialize runs this class's InitializeAI, a child set with parent following and
 * no mating task. GrowingUp replaces it with Pig's adult set.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Piglet : Pig, IPiglet
    {
        public Piglet(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory, ILivingEntityCompositor compositor)
            : base(map, toolsService, mobAiTaskFactory, singleplayerEntityFactory, compositor)
        {

        }

        public override float Height
        {
            // The 0.45 applies only while IsChild is true; after that, Pig's 0.56 height and 0.6
            // width are used.
            get { return IsChild ? 0.45f : base.Height; }
        }

        public override float Width
        {
            get { return IsChild ? 0.45f : base.Width; }
        }

        public override EntityType EntityType
        {
            get { return IsChild ? EntityType.Piglet : base.EntityType; }
        }

        protected override void InitializeAI()
        {
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(4, MobAiTaskFactory.CreateEntityAIFollowParent().Initialize(this));
            Tasks.AddTask(5, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6f));
            Tasks.AddTask(8, MobAiTaskFactory.CreateEntityAILookIdle().Initialize(this));
        }

        public override void GrowingUp()
        {
            // The new list drops every child task; base.InitializeAI then adds Pig's set, which
            // includes mating.
            Tasks = new EntityAITasks();
            base.InitializeAI();
        }
    }
}
