using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Singleplayer.AITask;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Tools;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// Ageable turkey with fixed size and 4 health that does not breed; loot and AI come from the
    /// base classes since nothing here overrides them.
    /// </summary>
    public class Turkey : AgeableEntity, ITurkey {
        public Turkey(IMap map, IToolsService toolsService, IMobAITaskFactory mobAiTaskFactory, ILivingEntityCompositor compositor) : base(map, toolsService, mobAiTaskFactory, compositor) {
        }

        public override float Width {
            get { return 0.8f; }
        }

        public override float Height {
            get { return 1f; }
        }

        public override EntityType EntityType {
            get { return EntityType.Turkey; }
        }

        public override float MaxHealth {
            get { return 4f; }
        }

        /// <summary>
        /// Turkeys do not breed: there is no young turkey.
        /// </summary>
        public override IAgeableEntity CreateChild(IAgeableEntity ageableEntity) {
            throw new System.NotSupportedException();
        }
    }
}
