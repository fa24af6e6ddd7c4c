/*
 * Identifies an item by Id plus a Metadata variant, which defaults to 0.
 */
namespace Planet.Model.Singleplayer
{
    public struct ItemKey
    {
        public int Id;
        public int Metadata;

        public ItemKey(int id, int metadata = 0)
        {
            Id = id;
            Metadata = metadata;
        }
    }
}
