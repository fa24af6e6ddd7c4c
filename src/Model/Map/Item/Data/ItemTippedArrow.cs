/*
 * An arrow variant whose subtype count is the size of the Info dictionary it inherits. It exposes
 * "arrow_" as an overridable texture prefix.
 */
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemTippedArrow : ItemArrow
    {
        private Rect _missingTexture;

        public ItemTippedArrow(short id, ToolMaterial toolMaterial) : base(id, toolMaterial)
        {
        }

        public override int SubItemsCount
        {
            get
            {
                return Info.Count;
            }
        }

        public virtual string TexturePrefix
        {
            get { return "arrow_"; }
        }
    }
}
