/*
 * A plain item that has only an id and relies on every default from Item.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemRawMaterial : Item
    {
        public ItemRawMaterial(short id) : base(id)
        {
        }
    }
}
