/*
 * Makes the fishing rod an unstackable tool with 65 durability, with a fixed hand-view rotation,
 * offset and 1.5x scale, plus a dropped offset of -0.5 on Z.
 */
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemFishingRod : ItemTool
    {
        /// <summary>
        /// baseDamage and toolMaterial go to ItemTool unchanged.
        /// </summary>
        public ItemFishingRod(short id, int baseDamage, ToolMaterial toolMaterial)
            : base(id, baseDamage, toolMaterial)
        {
            MaxStackSize = 1;
            MaxDurability = 65;
        }

        public override Vector3 HandViewItemCorrectionRotate
        {
            get { return new Vector3(-9f, -45f, 0f); }
        }

        public override Vector3 HandViewItemCorrectionPosition
        {
            get { return new Vector3(0.25f, 0f, 0f); }
        }

        public override Vector3 HandViewItemCorrectionScale
        {
            get { return new Vector3(1.5f, 1.5f, 1.5f); }
        }

        public override Vector3 DroppableItemOffset
        {
            get { return new Vector3(0f, 0f, -0.5f); }
        }
    }
}
