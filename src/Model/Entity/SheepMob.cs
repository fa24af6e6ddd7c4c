/*
 * Sheep mob with a tint index and a wool flag; item use is decided by item id against those two
 * fields and hunger.
 */
using Planet.Enums;
using Planet.Model.Map;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Sheep mob
    /// </summary>
    public class SheepMob : BreedableMobEntity, ISheepMob
    {
        public SheepMob(IMap map)
            : base(map)
        {
        }

        public int IndexTint { get; set; }

        public bool WoolEnabled { get; set; }

        public override float Height { get { return 1.3f; } }

        public override float Width { get { return 0.9f; } }

        public override float ExpandWidthBoundingBox { get { return 0.5f; } }

        public override MobType Type { get { return MobType.Sheep; } }

        public override ApplyItemResult ApplyItem(short itemId, short metadata)
        {
            // For this item, metadata is compared with 15 minus IndexTint. With IndexTint 4,
            // metadata 11 is treated as the same, giving 1, while metadata 3 gives 2 if wool is
            // enabled.
            if (itemId == 351)
            {
                var isDifferent = 15 - IndexTint != metadata;
                return (ApplyItemResult)(WoolEnabled && isDifferent ? 2 : 1);
            }
            // The result depends only on WoolEnabled: 2 when wool is enabled, 0 when it is not.
            if (itemId == 359)
                return (ApplyItemResult)(WoolEnabled ? 2 : 0);
            var isFood = itemId == 296;
            return (ApplyItemResult)(isFood ? IsHungry ? 2 : 1 : 0);
        }

        public override string Name { get { return LangResources.Mobs.Sheep; } }
    }
}
