/*
 * Axe weapon that mines faster on wood, plants, vines and a fixed set of block ids, but can
 * harvest only wood and plant blocks.
 */
using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemAxe : ItemWeapon
    {
        private static readonly HashSet<byte> BlocksEffectiveAgainst = new HashSet<byte>
        {
            5,
            47,
            17,
            54,
            43,
            44,
            86,
            91,
            65,
            103
        };

        public ItemAxe(short id, ToolMaterial toolMaterial) : base(id, 3, toolMaterial) {}

        public override float GetStrengthVsBlock(Block.Block block)
        {
            // A null block skips the fast path and goes to the base calculation.
            if (block != null && (block.Material == BlockMaterial.Wood || block.Material == BlockMaterial.Plants ||
                                  block.Material == BlockMaterial.Vines || BlocksEffectiveAgainst.Contains(block.Id)))
            {
                // Returns the material's efficiency as it is, without combining it with the base
                // value.
                return ToolMaterial.EfficiencyOnProperMaterial;
            }
            return base.GetStrengthVsBlock(block);
        }

        public override bool CanHarvestBlock(Block.Block block)
        {
            // Narrower than the speed check above: vines and the listed ids can be harvested only
            // if their material is wood or plants.
            return block.Material == BlockMaterial.Wood || block.Material == BlockMaterial.Plants;
        }

        public override Vector3 DroppableItemCorrectionRotate
        {
            get
            {
                return new Vector3(-30, -100, 180);
            }
        }
    }
}
