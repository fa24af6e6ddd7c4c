/*
 * Armor item built from a slot type and a material, which supply its damage reduction and
 * durability. Use acts only when the targeted block has id 118 and the material is Leather. It
 * passes the item to the block process service when the CauldronsInfos entry has metadata 0 and
 * the block's metadata is above 0. ConvertColor swaps a zero leather colour for the default armor
 * colour.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Extensions;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemArmor : Item
    {
        public ItemArmor(short id, ArmorType armorType, ArmorMaterial armorMaterial) : base(id)
        {
            Type = armorType;
            Material = armorMaterial;
            // Armor never stacks.
            MaxStackSize = 1;
            DamageReduceAmount = armorMaterial.DamageReductionAmountArray[(int)armorType];
            // Uses the ArmorMaterial indexer: Leather at ArmorType value 0 gets 11 * 5 = 55.
            MaxDurability = armorMaterial[armorType];
        }


        public byte DamageReduceAmount { get; private set; }

        public ArmorMaterial Material { get; private set; }

        public ArmorType Type { get; private set; }

        public static byte[] MaxDamageArray = { 11, 16, 15, 13 };

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition,
            Vector3i position, IMap map, IBlockDataFactory blockDataFactory, IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            BlockData targetBlockData = map.GetBlockData(hitPosition);
            IChunk chunk = map.GetChunk(Chunk.ToChunkPosition(hitPosition));
            if (targetBlockData.Id == 118 && Material == ArmorMaterial.Leather)
            {
                // The chunklet is picked by height (Y = 37 gives index 37 >> 4 = 2), and the
                // dictionary key is the position local to that chunklet.
                var cauldronInfo = chunk.Chunklets[hitPosition.Y >> Chunklet.SIZE_Y_BITS].CauldronsInfos[Chunklet.ToLocalPosition(hitPosition)];
                if (cauldronInfo.Metadata == 0 && targetBlockData.Metadata>0)
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), targetBlockData.ToTDL());
                }
                // Any hit on id 118 with leather counts as handled, even when nothing was applied.
                return true;
            }
            return false;
        }

        public override int ConvertColor(int rgb)
        {
            // A zero colour on leather becomes the packed default armor colour; other materials
            // and non-zero values pass through unchanged.
            if (Material == ArmorMaterial.Leather && rgb==0)
            {
                return BlockColors.PackColor(BlockColors.DefaultArmorColor);
            }
            return rgb;
        }
    }
}
