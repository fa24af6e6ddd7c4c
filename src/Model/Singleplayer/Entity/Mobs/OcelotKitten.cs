/*
 * Represents a young ocelot that reports kitten type and a smaller size while IsChild is true, and
 * adult ocelot values afterwards. It uses the same AI as the adult. GrowingUp rebuilds the task
 * list in the mode that Ocelot.Initialize recorded.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class OcelotKitten : Ocelot, IOcelotKitten
    {
        public OcelotKitten(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, 
            ISingleplayerEntityFactory singleplayerEntityFactory)
            : base(map, toolsService, mobAiTaskFactory, compositor, singleplayerEntityFactory)
        {

        }

        public override EntityType EntityType
        {
            get
            {
                return IsChild ? EntityType.OcelotKitten : base.EntityType;
            }
        }

        public override float Height
        {
            get { return IsChild ? 0.36f : base.Height; }
        }

        public override float Width
        {
            get { return IsChild ? 0.5f : base.Width; }
        }

        public override void GrowingUp()
        {
            // Only Tasks is replaced; the target task list is left as it was.
            Tasks = new EntityAITasks();
            InitializeAI(IsSurvival);
        }
    }
}
