/*
 * A tool base that replaces Item's hand-view and dropped-item transforms with its own rotations, a
 * lowered hand position and a doubled hand scale.
 */
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemWeapon : ItemTool
    {
        public ItemWeapon(short id, int baseDamage, ToolMaterial toolMaterial) : base(id, baseDamage, toolMaterial)
        {
        }
        
        public override Vector3 DroppableItemCorrectionRotate
        {
            get
            {
                return new Vector3(-30f, -100f, -180f);
            }
        }

        public override Vector3 HandViewItemCorrectionRotate
        {
            get
            {
                return new Vector3(-75, 125, 180);
            }
        }

        public override Vector3 HandViewItemCorrectionPosition
        {
            get
            {
                return new Vector3(0f, -0.3f, 0f);
            }
        }

        public override Vector3 HandViewItemCorrectionScale
        {
            get
            {
                // Twice the Vector3.one that Item uses by default.
                return Vector3.one * 2;
            }
        }
    }
}
