/*
 * Pig mob types. PigMob defines size, type, name and the feeding rule. PigletMob inherits the
 * feeding rule, halves the width and height, and has its own type and name.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using LangResources = Planet.Enums.LangResources.Mobs;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Pig.
    /// </summary>
    public class PigMob : BreedableMobEntity, IPigMob
    {
        public PigMob(IMap map)
            : base(map)
        {
        }

        public override float Height
        {
            get { return 1f; }
        }

        public override float Width
        {
            get { return 1.5f; }
        }

        public override MobType Type
        {
            get { return MobType.Pig; }
        }

        public override ApplyItemResult ApplyItem(short itemId, short metadata)
        {
            // Carrot, potato or beetroot gives Interact while the pig is hungry and Interaction
            // otherwise. Any other item returns Nothing without consulting the breedable base, and
            // piglets follow the same rule.
            bool isInteractApply = itemId == BlockFactory.CarrotId || itemId == BlockFactory.PotatoId
                || itemId == BlockFactory.BeetrootId;
            return isInteractApply ? IsHungry ? ApplyItemResult.Interact : ApplyItemResult.Interaction
                : ApplyItemResult.Nothing;
        }

        public override string Name
        {
            get { return LangResources.Pig; }
        }
    }

    /// <summary>
    /// Piglet.
    /// </summary>
    public class PigletMob : PigMob, IPigletMob
    {
        public PigletMob(IMap map)
            : base(map)
        {
        }

        public override float Height
        {
            get { return 0.5f; }
        }

        public override float Width
        {
            get { return 0.75f; }
        }

        public override MobType Type
        {
			get { return MobType.Piglet; }
        }

        public override string Name
        {
            get { return LangResources.Piglet; }
        }
    }
}
