/*
 * An abstract base for tools. It takes durability from the tool material, limits stacks to one,
 * and sets entity damage to the base damage plus the material's DamageVsEntity. Breaking a block
 * with nonzero hardness costs 1 durability, and hitting an entity costs 2.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public abstract class ItemTool : Item
    {
        protected ItemTool(short id, int baseDamage, ToolMaterial toolMaterial) : base(id)
        {
            ToolMaterial = toolMaterial;
            MaxDurability = toolMaterial.MaxDurability;
            MaxStackSize = 1;
            // Example: a base damage of 2 with a material that adds 3 gives 5.
            Damage = baseDamage + toolMaterial.DamageVsEntity;
        }

        public virtual int Damage { get; private set; }

        public ToolMaterial ToolMaterial { get; private set; }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            // Ignores the block and returns the neutral speed that subclasses fall back to.
            return 1f;
        }

        public override bool OnBlockDestroyed(IMap map, ItemStack itemStack, byte id)
        {
            if (!UnityEngine.MathU.Approximately(map.GetBlock(id).BlockHardness, 0f, 1e-6f))
            {
                itemStack.DamageItem(1);
            }
            return true;
        }

        public override bool HitEntity(ItemStack itemStack)
        {
            itemStack.DamageItem(2);
            return true;
        }

        public override int GetDamageVsEntity()
        {
            return Damage;
        }
    }
}
