/*
 * A food item whose stack limit is set to one, so each piece occupies its own slot.
 */
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class UnstackableItemFood : ItemFood
    {
        public UnstackableItemFood(short id, bool isWolfFavoriteMeat) : base(id, isWolfFavoriteMeat)
        {
            MaxStackSize = 1;
        }
    }
}
