/*
 * Ocelot mob types. OcelotMob sets size, mob type, fish handling and a name that depends on
 * taming. OcelotKittenMob reuses the fish handling and name with half the width and height and its
 * own mob type.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using LangResources = Planet.Enums.LangResources.Mobs;

namespace Planet.Model.Entity
{
    /// <summary>
    /// Kitten ocelot.
    /// </summary>
    public class OcelotKittenMob : OcelotMob, IOcelotKittenMob
    {
        public OcelotKittenMob(IMap map, IItemSet itemSet)
            : base(map, itemSet)
        {
        }

        public override float Height
        {
            get { return 0.35f; }
        }

        public override float Width
        {
            get { return 0.3f; }
        }

        public override MobType Type
        {
            get { return MobType.OcelotKitten; }
        }
    }

    /// <summary>
    /// Ocelot.
    /// </summary>
    public class OcelotMob : TamableMobEntity, IOcelotMob
    {
        public OcelotMob(IMap map, IItemSet itemSet)
            : base(map, itemSet)
        {
        }

        public override float Height
        {
            get { return 0.7f; }
        }

        public override float Width
        {
            get { return 0.6f; }
        }

        public override MobType Type
        {
            get { return MobType.Ocelot; }
        }

        public override ApplyItemResult ApplyItem(short itemId, short metadata)
        {
            // Fish counts as an interaction only on a wild ocelot or one tamed by this player;
            // fish on another player's ocelot, and every other item, fall through to the tamable
            // base rules.
            bool isInteractApply = itemId == BlockFactory.Fish
                && (TamingState == TamingState.Wild || TamingState == TamingState.TamedByMe);
            return isInteractApply ? ApplyItemResult.Interact : base.ApplyItem(itemId, metadata);
        }

        public override string Name
        {
            get
            {
                // Any taming state other than Wild shows the cat name, including an animal tamed
                // by someone else.
                return TamingState == TamingState.Wild ? LangResources.Ocelot : LangResources.Cat;
            }
        }
    }
}
