/*
 * Rabbit mob with a 0.7 box and breeding from its base class; it answers item use by checking a
 * fixed set of three item ids.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Rabbit mob
    /// </summary>
    public class RabbitMob : BreedableMobEntity, IRabbitMob
    {
        public RabbitMob(IMap map)
            : base(map)
        {
        }

        public override float Width
        {
            get { return 0.7f; }
        }

        public override float Height
        {
            get { return 0.7f; }
        }

        public override ApplyItemResult ApplyItem(short itemId, short metadata)
        {
            // A matching item gives the value cast from 2 when the rabbit is hungry and from 1
            // otherwise. Any other item gives 0.
            var isFoundItem = itemId == 37 || itemId == 391 || itemId == 396;
            return (ApplyItemResult)(isFoundItem ? IsHungry ? 2 : 1 : 0);
        }

        public override MobType Type { get { return MobType.Rabbit; } }

        public override string Name
        {
            get { return LangResources.Mobs.Rabbit; }
        }
    }
}
