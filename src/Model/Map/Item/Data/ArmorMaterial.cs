/*
 * Defines the fixed armor materials as static instances, each with a durability factor, a per-slot
 * damage reduction, an enchantability and a type tag. ItemArmor reads the reduction array by armor
 * type and gets durability from the indexer, which multiplies ItemArmor.MaxDamageArray by the
 * factor.
 */
using Planet.Enums;

namespace Planet.Model.Map.Item.Data
{
    public class ArmorMaterial
    {
        public enum ArmorMaterialType
        {
            Leather = 0,
            Chain = 1,
            Iron = 2,
            Gold = 3,
            Diamond = 4,
            Unknown = 5
        }

        /// <summary>
        /// Each reduction array holds one value per armor slot, indexed by the integer value of
        /// ArmorType.
        /// </summary>
        public static ArmorMaterial Leather = new ArmorMaterial(5, new byte[] { 1, 3, 2, 1 }, 15, ArmorMaterialType.Leather);
        public static ArmorMaterial Chain = new ArmorMaterial(15, new byte[] { 2, 5, 4, 1 }, 12, ArmorMaterialType.Chain);
        public static ArmorMaterial Iron = new ArmorMaterial(15, new byte[] { 2, 6, 5, 2 }, 9, ArmorMaterialType.Iron);
        public static ArmorMaterial Gold = new ArmorMaterial(7, new byte[] { 2, 5, 3, 1 }, 25, ArmorMaterialType.Gold);
        public static ArmorMaterial Diamond = new ArmorMaterial(33, new byte[] { 3, 8, 6, 3 }, 10, ArmorMaterialType.Diamond);
        /// <summary>
        /// Unknown has factor 0, so every slot gets durability 0, and its reduction array is all
        /// zeros.
        /// </summary>
        public static ArmorMaterial Unknown = new ArmorMaterial(0, new byte[4], 1, ArmorMaterialType.Unknown);

        private ArmorMaterial(short maxDamageFactor, byte[] damageReductionAmountArray, int enchantability, ArmorMaterialType type)
        {
            MaxDamageFactor = maxDamageFactor;
            DamageReductionAmountArray = damageReductionAmountArray;
            Enchantability = enchantability;
            Type = type;
        }

        public short MaxDamageFactor { get; private set; }

        public byte[] DamageReductionAmountArray { get; private set; }

        public int Enchantability { get; private set; }

        public ArmorMaterialType Type { get; private set; }

        public short this[ArmorType armorType]
        {
            // For ArmorType value 1, Iron gives 16 * 15 = 240; the product is cast to short.
            get { return (short)(ItemArmor.MaxDamageArray[(int)armorType] * MaxDamageFactor); }
        }
    }
}
