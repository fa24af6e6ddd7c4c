/*
 * Base for edible items, storing the IsWolfFavoriteMeat flag, which is fixed once constructed.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemFood : Item
    {
        public ItemFood(short id, bool isWolfFavoriteMeat) : base(id)
        {
            IsWolfFavoriteMeat = isWolfFavoriteMeat;
        }

        public bool IsWolfFavoriteMeat { get; private set; }
    }
}
