/*
 * A plain item whose stack limit is lowered from 64 to 16.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemSnowball : Item
    {
        public ItemSnowball(short id) : base(id)
        {
            MaxStackSize = 16;
        }
    }
}
