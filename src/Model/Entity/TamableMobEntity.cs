/*
 * Base for breedable mobs that can be tamed. Item use depends on TamingState and on whether the
 * item set classifies the item as a sword.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;

namespace Planet.Model.Entity
{
    public abstract class TamableMobEntity : BreedableMobEntity, ITamableMobEntity
    {
        private readonly IItemSet _itemSet;

        protected TamableMobEntity(IMap map, IItemSet itemSet) : base(map) 
        {
            _itemSet = itemSet;
        }

        public TamingState TamingState { get; set; }

        public override ApplyItemResult ApplyItem(short itemId, short metadata)
        {
            // Any mob not tamed by this player is hit. Holding a sword also hits a mob the player
            // has tamed.
            var isMyTamed = TamingState == TamingState.TamedByMe;
            // This point is reached only for the player's own tamed mob holding a non-sword item,
            // so the cast always uses 3.
            if (!isMyTamed || _itemSet[itemId] is ItemSword) return ApplyItemResult.Hit;
            return (ApplyItemResult) (isMyTamed ? 3 : 1);
        }
    }
}
