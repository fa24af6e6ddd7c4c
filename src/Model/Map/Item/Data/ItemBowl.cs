/*
 * Declares the bowl as a plain item with no behaviour beyond the base class.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemBowl : Item
    {
        public ItemBowl(short id) : base(id)
        {
        }
    }
}
