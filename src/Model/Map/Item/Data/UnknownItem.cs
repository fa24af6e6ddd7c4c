/*
 * A fallback item that only declares its block type as Flat, which is the same value Item returns.
 */
using Planet.Enums;

namespace Planet.Model.Map.Item.Data
{
    public class UnknownItem : Item
    {
        public UnknownItem(short id) : base(id)
        {
        }

        public override BlockType BlockType
        {
            get
            {
                return BlockType.Flat;
            }
        }
    }
}
