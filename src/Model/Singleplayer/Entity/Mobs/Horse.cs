/*
 * Ageable horse whose CreateChild always asks the stored entity factory for a Foal. Foal derives
 * from this class and hands the same factory down through the constructor.
 */
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// Ageable horse with its size, type and health; its young is a foal. Other values come from
    /// AgeableEntity.
    /// </summary>
    public class Horse : AgeableEntity, IHorse
    {
        private readonly ISingleplayerEntityFactory _singleplayerEntityFactory;

        public Horse(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor, ISingleplayerEntityFactory singleplayerEntityFactory) : 
            base(map, toolsService, mobAiTaskFactory, compositor)
        {
            // Kept only to create children in CreateChild.
            _singleplayerEntityFactory = singleplayerEntityFactory;
        }

        public override float Width => 0.9F;
        /// <summary>
        /// Same bounding box expansion value as Cow.
        /// </summary>
        public override float ExpandWidthBoundingBox => 0.5F;
        public override float Height => 1.75F;
        public override EntityType EntityType => EntityType.Horse;
        public override float MaxHealth => 15F;

        /// <summary>
        /// The partner argument is unused. The cast throws if the factory's result is not an
        /// IAgeableEntity.
        /// </summary>
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity)
        {
            return (IAgeableEntity)_singleplayerEntityFactory.CreateEntity(EntityType.Foal);
        }
    }
}
