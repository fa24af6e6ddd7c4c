/*
 * Configures a bow as an unstackable weapon with 385 durability, with its own hand-view offset and
 * a 2.5x uniform scale.
 */
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemBow : ItemWeapon
    {
        public ItemBow(short id, ToolMaterial toolMaterial) : base(id, 1, toolMaterial)
        {
            MaxStackSize = 1;
            MaxDurability = 385;
        }

        public override Vector3 HandViewItemCorrectionPosition
        {
            get { return new Vector3(0f, 0.3f, 0f); }
        }

        public override Vector3 HandViewItemCorrectionScale
        {
            get { return Vector3.one * 2.5f; }
        }
    }
}
