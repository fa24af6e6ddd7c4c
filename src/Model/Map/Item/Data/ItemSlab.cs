/*
 * A slab item that either merges with an existing half slab to form a double slab, or places a new
 * half slab. Use reads the hit block's id and the low three bits of its data. If the id, the top
 * face and the stack damage all match, the double-slab block is chosen at hitPosition; otherwise a
 * half slab is tried at position. A spawn chunk, an unplaceable target or an overlap with the
 * player ends the call without writing anything.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemSlab : ItemBlock
    {
        /// <summary>
        /// The half-slab block id equals the item id, so the item and the half slab it places share
        /// one id.
        /// </summary>
        private readonly byte _halfSlabBlock;
        private readonly byte _doubleSlabBlock;

        public ItemSlab(byte id, byte doubleSlabBlockId, IBlockSet blockSet) : base(id, blockSet)
        {
            _halfSlabBlock = id;
            _doubleSlabBlock = doubleSlabBlockId;
        }
        
        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
           IMap map, IBlockDataFactory blockDataFactory,
           Controller.Entity.IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            // Checks the chunk that contains position; no slab is placed inside a spawn chunk.
            if (map.GetChunk(Chunk.ToChunkPosition(position)).IsSpawnChunk)
            {
                return false;
            }

            BlockData blockData = map.GetBlockData(hitPosition.X, hitPosition.Y, hitPosition.Z);

            byte block = blockData.Id;
            byte dataFull = blockData.Data;

            // Mask 0x7 keeps bits 0 to 2; for example, data 0x0B gives 3. Higher bits take no part
            // in the subtype comparison.
            byte data = (byte)(dataFull & 0x7);

            // Starts with id 255, which the write step checks for before placing.
            BlockData newBlockData = blockDataFactory.CreateBlockData((byte)255);
            Vector3i correctPosition = hitPosition;

            // A merge needs the same half-slab id, a click on its top face and an equal subtype.
            // For example, hit data 3 with ItemDamage 3 merges, but ItemDamage 2 does not.
            if (block == _halfSlabBlock && side == CardinalDirections.Top && data == itemStack.ItemDamage)
            {
                newBlockData = blockDataFactory.CreateBlockData(_doubleSlabBlock);
            }
            else if (blockSet[_halfSlabBlock].CanBePlaced(map, side, hitPosition))
            {
                newBlockData = blockDataFactory.CreateBlockData(_halfSlabBlock);
                data = (byte) itemStack.ItemDamage;
                // A new half slab goes at the adjacent position, while a merge stays at
                // hitPosition.
                correctPosition = position;
            }
            else
            {
                return false;
            }
            if (playerController.BoundingBoxIntersectWith(blockSet[newBlockData.Id].GetCollisionBoundingBox(newBlockData, position.X, position.Y, position.Z, map)))
            {
                return false;
            }
            if (newBlockData.Id != 255)
            {
                newBlockData.Data = data;
                // Writes the held block id first, with both flags true. When the chosen id
                // differs, as in the double-slab case, a second write with both flags false
                // replaces it with the chosen id.
                blocksProcessService.PutBlockData(blockInHand.Id, newBlockData.Data, correctPosition, true, true);
                if (blockInHand.Id != newBlockData.Id)
                {
                    blocksProcessService.PutBlockData(newBlockData.Id, newBlockData.Data, correctPosition, false, false);
                }
            }
            return true;
        }
    }
}
