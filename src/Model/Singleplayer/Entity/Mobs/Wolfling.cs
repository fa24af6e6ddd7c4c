/*
 * Defines a wolf variant that reports the WolflingChild type and half the adult size while IsChild
 * is true. On growing up, it rebuilds its task list in the mode recorded by Wolf.Initialize.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Wolfling : Wolf, IWolfling
    {
        public Wolfling(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, ISingleplayerEntityFactory singleplayerEntityFactory) : 
            base(map, toolsService, mobAiTaskFactory, compositor, singleplayerEntityFactory) {
        }

        public override EntityType EntityType {
            get { return IsChild ? EntityType.WolflingChild : base.EntityType; }
        }

        public override float Height {
            // Child size is half of the adult's: 0.425 high and 0.3 wide.
            get { return IsChild ? 0.85f/2 : base.Height; }
        }

        public override float Width {
            get { return IsChild ? 0.6f/2 : base.Width; }
        }

        /// <summary>
        /// Replaces Tasks with an empty list before re-running InitializeAI, so the child's tasks
        /// are not doubled by the adult set.
        /// </summary>
        public override void GrowingUp() {
            Tasks = new EntityAITasks();
            InitializeAI(IsSurvival);
        }
    }
}
