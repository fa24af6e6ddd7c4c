using System;
using LibNbt.Tags;

namespace Planet.Model.Map.Item
{
    /// <summary>
    /// A number of one item in one slot. ItemDamage is the variant of an item with subtypes and
    /// the wear of a damageable one; RGB is the colour of dyed items (0 for none). A stack is used
    /// up (NeedToRemove) when it holds nothing or when its wear reaches the item's durability.
    /// </summary>
    public class ItemStack
    {
        public ItemStack(Item item, byte stackSize, short itemDamage, int rgb)
        {
            Item = item;
            StackSize = stackSize;
            ItemDamage = itemDamage;
            RGB = rgb;
        }

        public Item Item { get; private set; }

        public byte StackSize { get; private set; }

        public short ItemDamage { get; private set; }

        public int RGB { get; private set; }

        public string ItemName
        {
            get { return Item.GetName(ItemDamage); }
        }

        public byte MaxStackSize
        {
            get { return Item.MaxStackSize; }
        }

        public short MaxDurability
        {
            get { return Item.MaxDurability; }
        }

        public bool HasSubtypes
        {
            get { return Item.HasSubtypes; }
        }

        public bool IsItemStackDamageable
        {
            get { return Item.IsDamageable; }
        }

        public bool IsItemDamaged
        {
            get { return IsItemStackDamageable && ItemDamage > 0; }
        }

        /// <summary>
        /// More than one fits in a slot, and a worn damageable item never stacks.
        /// </summary>
        public bool IsStackable
        {
            get { return MaxStackSize > 1 && !IsItemDamaged; }
        }

        public bool NeedToRemove
        {
            get { return StackSize == 0 || IsItemStackDamageable && ItemDamage >= MaxDurability; }
        }

        public void SetStackSize(byte stackSize)
        {
            StackSize = stackSize;
        }

        /// <summary>
        /// Adds up to count without passing MaxStackSize and returns how many were added.
        /// </summary>
        public byte IncreaseItemCount(byte count)
        {
            var added = (byte) Math.Max(0, Math.Min(count, MaxStackSize - StackSize));
            StackSize += added;
            return added;
        }

        /// <summary>
        /// Takes away count, or all there is when count is larger.
        /// </summary>
        public void DecreaseItemCount(byte count)
        {
            StackSize -= Math.Min(count, StackSize);
        }

        /// <summary>
        /// Wears a damageable item by amount; other items are not changed.
        /// </summary>
        public void DamageItem(int amount)
        {
            if (!IsItemStackDamageable) return;
            ItemDamage = (short) Math.Min(short.MaxValue, ItemDamage + amount);
        }

        /// <summary>
        /// Same item, and with checkMetadata the same ItemDamage too.
        /// </summary>
        public bool IsItemEqual(ItemStack other, bool checkMetadata)
        {
            return other != null && Item.Id == other.Item.Id && (!checkMetadata || ItemDamage == other.ItemDamage);
        }

        public float GetStrVsBlock(Block.Block block)
        {
            return Item.GetStrengthVsBlock(block);
        }

        public bool CanHarvestBlock(Block.Block block)
        {
            return Item.CanHarvestBlock(block);
        }

        /// <summary>
        /// The damage the item adds to a hit.
        /// </summary>
        public int GetDamageVsEntity()
        {
            return Item.GetDamageVsEntity();
        }

        /// <summary>
        /// Lets the item react to hitting an entity (a tool wears); true when it did.
        /// </summary>
        public bool HitEntity()
        {
            return Item.HitEntity(this);
        }

        /// <summary>
        /// Lets the item react to digging out the block of that id (a tool wears); true when it did.
        /// </summary>
        public bool OnBlockDestroyed(IMap map, byte blockId)
        {
            return Item.OnBlockDestroyed(map, this, blockId);
        }

        public ItemStack Clone()
        {
            return new ItemStack(Item, StackSize, ItemDamage, RGB);
        }

        /// <summary>
        /// Adds Id (short), Count (byte), Damage (short) and RGB (int) to the compound. A stack
        /// with no item is written as id 0.
        /// </summary>
        public void WriteToNbtFile(NbtCompound compound)
        {
            compound.Tags.Add(new NbtShort("Id", Item == null ? (short) 0 : Item.Id));
            compound.Tags.Add(new NbtByte("Count", StackSize));
            compound.Tags.Add(new NbtShort("Damage", ItemDamage));
            compound.Tags.Add(new NbtInt("RGB", RGB));
        }
    }
}
