/*
 * Reuses the fish item's lookup logic with its own table: the base constructor's four entries are
 * replaced by two, so SubItemsCount is 2 and only metadata 0 and 1 pass IsValidMetadata.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;

namespace Planet.Model.Map.Item.Data
{
    public class ItemCookedFish : ItemFish
    {
        public enum CookedFishMetadata
        {
            CookedFish = 0,
            CookedSalmon = 1
        }

        public ItemCookedFish(short id) : base(id)
        {
            ItemFishInfos = new Dictionary<int, FishInfo>
            {
                { (int)CookedFishMetadata.CookedFish, new FishInfo(LangResources.Items.CookedFish, "cooked_fish") },
                { (int)CookedFishMetadata.CookedSalmon, new FishInfo(LangResources.Items.CookedSalmon, "cooked_salmon") }
            };
        }
    }
}
