/*
 * A tamable wolf mob with a fixed size, mob type and localized name; it decides which offered
 * items count as taming progress and passes every other item to the tamable base rules.
 */
using Planet.Enums;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;

namespace Planet.Model.Entity
{
	public class WolfMob : TamableMobEntity, IWolfMob
	{
		private const short BoneItemId = 352;

		private readonly IItemSet _itemSet;

		public WolfMob(Map.IMap map, IItemSet itemSet) : base(map, itemSet)
		{
			_itemSet = itemSet;
		}

		override public float Height
		{
			get { return .85f; }
		}

		override public float Width
		{
			get { return .6f; }
		}

		public override MobType Type
		{
			get { return MobType.Wolf; }
		}

		/// <summary>
		/// Returns TamingProgress for the bone item only while untamed, and for food flagged as
		/// wolf favorite meat only once tamed by this player; anything else goes to the base
		/// ApplyItem.
		/// </summary>
		public override ApplyItemResult ApplyItem(short itemId, short metadata)
		{
			var item = _itemSet[itemId] as ItemFood;

			var isBone = itemId == BoneItemId && TamingState == TamingState.NotTamed;
			var isFavoriteMeat = TamingState == TamingState.TamedByMe && item != null && item.IsWolfFavoriteMeat;

			return isBone || isFavoriteMeat ? ApplyItemResult.TamingProgress : base.ApplyItem(itemId, metadata);
		}

		public override string Name
		{
			get { return LangResources.Mobs.Wolf; }
		}
	}
}
