/*
 * A plain item that has only an id and uses every default from Item.
 */
namespace Planet.Model.Map.Item.Data
{
    public class ItemMobSpawner : Item
    {
        public ItemMobSpawner(short id) : base(id)
        {
        }
    }
}
