/*
 * A block item that places the held block one unit above the target position, with data 0. It
 * skips the metadata and player-overlap steps that other placing items perform.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemLilyPad : ItemBlock
    {
        public ItemLilyPad(short id, IBlockSet blockSet) : base(id, blockSet)
        {
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            // Returns false without touching the map when the held block cannot be placed on this
            // side of the hit position.
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }
            blocksProcessService.PutBlockData(blockInHand.Id, 0, position + Vector3i.Up, true, true);
            return true;
        }
    }
}
