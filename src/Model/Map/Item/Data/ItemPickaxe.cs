/*
 * A pickaxe tool that decides which blocks it can harvest and how fast it breaks them.
 * CanHarvestBlock checks listed block ids against the material's MiningLevel, and otherwise
 * accepts Stone, Iron and Anvil materials. GetStrengthVsBlock returns the material's
 * EfficiencyOnProperMaterial for those materials or for ids in a fixed set, and falls back to
 * ItemTool's 1 for everything else.
 */
using System.Collections.Generic;
using Planet.Model.Map.Block.Material;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item.Data
{
    public class ItemPickaxe : ItemWeapon
    {
        /// <summary>
        /// GetStrengthVsBlock checks these ids alongside the material test, so a listed id is
        /// broken at full efficiency whatever its material.
        /// </summary>
        private static readonly HashSet<byte> BlocksEffectiveAgainst = new HashSet<byte>
        {
            4,
            43,
            44,
            1,
            24,
            48,
            15,
            42,
            16,
            41,
            14,
            56,
            57,
            79,
            87,
            21,
            22,
            73,
            74,
            179
        };

        /// <summary>
        /// ItemTool adds the base damage of 2 to the material's DamageVsEntity.
        /// </summary>
        public ItemPickaxe(short id, ToolMaterial toolMaterial) : base(id, 2, toolMaterial)
        {
        }

        public override bool CanHarvestBlock(Block.Block block)
        {
            // Each listed id needs a minimum MiningLevel, except id 49, which needs MiningLevel
            // equal to 3. Example: MiningLevel 1 harvests 15, 42, 21 and 22 but not 56, 14 or 73.
            switch (block.Id)
            {
                case 49:
                    return ToolMaterial.MiningLevel == 3;
                case 56:
                case 57:
                    return ToolMaterial.MiningLevel >= 2;
                case 14:
                case 41:
                    return ToolMaterial.MiningLevel >= 2;
                case 15:
                case 42:
                    return ToolMaterial.MiningLevel >= 1;
                case 21:
                case 22:
                    return ToolMaterial.MiningLevel >= 1;
                case 73:
                case 74:
                    return ToolMaterial.MiningLevel >= 2;
                case 129:
                case 133:
                    return ToolMaterial.MiningLevel >= 2;
                default:
                    if (block.Material == BlockMaterial.Stone
                        || block.Material == BlockMaterial.Iron
                        || block.Material == BlockMaterial.Anvil)
                        return true;
                    // Unlisted ids of other materials go to the base method. Neither ItemWeapon
                    // nor ItemTool overrides it, so Item's false is returned.
                    return base.CanHarvestBlock(block);
            }
        }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            // A null block skips the material and id checks and gets the base value of 1.
            if (block != null
                && (block.Material == BlockMaterial.Stone
                    || block.Material == BlockMaterial.Iron
                    || block.Material == BlockMaterial.Anvil
                    || BlocksEffectiveAgainst.Contains(block.Id)))
            {
                return ToolMaterial.EfficiencyOnProperMaterial;
            }
            return base.GetStrengthVsBlock(block);
        }
    }
}
