/*
 * A food item with two subtypes. Their display names sit in a two-slot array indexed by metadata,
 * and UpdateLocalization fills that array from the "Items" localization sheet.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemGoldApple : ItemFood
    {
        /// <summary>
        /// Both slots stay null until UpdateLocalization runs, so GetName returns null before then.
        /// </summary>
        private readonly string[] _itemNames = new string[2];

        public ItemGoldApple(short id, bool isWolfFavoriteMeat) : base(id, isWolfFavoriteMeat)
        {
        }
        
        public override int SubItemsCount
        {
            get { return _itemNames.Length; }
        }

        public override bool IsValidMetadata(short metaData)
        {
            return metaData < SubItemsCount;
        }

        public override string GetName(short metadata = 0)
        {
            // Indexes the array directly, so only metadata 0 or 1 gives a name; any other value
            // throws IndexOutOfRangeException.
            return _itemNames[metadata];
        }

        public override void UpdateLocalization()
        {
            _itemNames[0] = Enums.LangResources.Get(Enums.LangResources.Items.GoldenApple, "Items");
            _itemNames[1] = Enums.LangResources.Get(Enums.LangResources.Items.EnchantedGoldenApple, "Items");
        }
    }
}
