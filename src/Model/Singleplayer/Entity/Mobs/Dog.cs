/*
 * Plain mob with a fixed 1.2 by 0.9 size, 8 max health and the Dog entity type, starting at full
 * health and adding no AI tasks of its own.
 */
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public class Dog : Mob, IDog
    {
        public Dog(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) :
            base(map, toolsService, mobAiTaskFactory, compositor)
        {
            // MaxHealth is a constant, so every dog starts at 8.
            Health = MaxHealth;
        }

        public override float Height => 1.2F;
        public override float Width => 0.9F;
        public override float MaxHealth => 8F;
        public override EntityType EntityType => EntityType.Dog;
    }
}
