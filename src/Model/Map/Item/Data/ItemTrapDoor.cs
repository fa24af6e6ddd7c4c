/*
 * A trap door block item that overrides its block type to Cube.
 */
using Planet.Enums;
using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    public class ItemTrapDoor : ItemBlock
    {
        public ItemTrapDoor(short id, IBlockSet blockSet) : base(id, blockSet)
        {
        }

        public override BlockType BlockType
        {
            get { return BlockType.Cube; }
        }
    }
}
