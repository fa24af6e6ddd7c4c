/*
 * Models the young rabbit, with smaller dimensions and its own entity type while a child. Its
 * child task set leaves out mating and farm raiding. GrowingUp swaps in Rabbit's full set.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class RabbitChild : Rabbit, IRabbitChild
    {
        public RabbitChild(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ISingleplayerEntityFactory singleplayerEntityFactory,
            ILivingEntityCompositor compositor)
            : base(map, toolsService, mobAiTaskFactory, singleplayerEntityFactory, compositor)
        {

        }

        public override float Height
        {
            get { return IsChild ? 0.35f : base.Height; } 
        }

        public override float Width
        {
            get { return IsChild ? 0.35f : base.Width; }
        }

        public override bool IsChild
        {
            // A missing Age counts as a child, so size and type give child values before the age
            // component is set.
            get { return (Age == null || Age.IsChild); }
        }

        public override int Maturity
        {
            // Returns 1 while a child and 0 once grown.
            get { return (Age.IsChild ? 1 : 0); }
        }
        
        public override EntityType EntityType { get { return IsChild ? EntityType.RabbitChild : base.EntityType; } }

        public override void GrowingUp()
        {
            // Replacing the list discards the child tasks; base.InitializeAI then adds Rabbit's
            // set, which includes mating and farm raiding.
            Tasks = new EntityAITasks();
            base.InitializeAI();
        }

        protected override void InitializeAI()
        {
            // Slots 2 and 5, which Rabbit uses for mating and farm raiding, stay empty here.
            Tasks.AddTask(0, MobAiTaskFactory.CreateEntityAISwimming().Initialize(this));
            Tasks.AddTask(1, MobAiTaskFactory.CreateEntityAIPanic().Initialize(this));
            Tasks.AddTask(3, MobAiTaskFactory.CreateEntityAITempt().Initialize(this, false));
            Tasks.AddTask(4, MobAiTaskFactory.CreateEntityAIAvoidEntity().Initialize(this, typeof(IWolf), 6f));
            Tasks.AddTask(6, MobAiTaskFactory.CreateEntityAIWander().Initialize(this, 1.25f));
            Tasks.AddTask(7, MobAiTaskFactory.CreateEntityAIWatchClosest().Initialize(this, typeof(ISingleplayerPlayer), 6f));
        }
    }
}
