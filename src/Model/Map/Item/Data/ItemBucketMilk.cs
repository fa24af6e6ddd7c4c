/*
 * Declares the milk bucket as a plain item that never stacks.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemBucketMilk : Item
    {
        public ItemBucketMilk(short id) : base(id)
        {
            MaxStackSize = 1;
        }
    }
}
