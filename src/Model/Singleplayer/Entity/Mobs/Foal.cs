/*
 * Young horse: a Horse with a smaller 0.8 by 1.3 bounding box. It inherits everything else,
 * including CreateChild, which yields another Foal.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Foal : Horse, IFoal
    {
        public Foal(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, ISingleplayerEntityFactory singleplayerEntityFactory) :
            base(map, toolsService, mobAiTaskFactory, compositor, singleplayerEntityFactory)
        {
        }

        public override float Width => 0.8F;
        public override float Height => 1.3F;
    }
}
