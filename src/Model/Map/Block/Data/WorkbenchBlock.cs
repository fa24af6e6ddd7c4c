/*
 * A crafting table block. RegisterTexture looks up four atlas rects once, with the bottom reusing
 * the plank texture "wood". GetFace then returns one of them by face alone, with no regard to
 * direction or metadata.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Crafting table: a wooden cube with its own top, a tool-hung front and back, plain sides and
    /// a planks bottom.
    /// </summary>
    public class WorkbenchBlock : Block
    {
        /// <summary>
        /// These are filled only by RegisterTexture; before it runs, GetFace returns empty rects.
        /// </summary>
        private Rect _top;
        private Rect _front;
        private Rect _side;
        private Rect _bottom;

        public WorkbenchBlock(byte id) : base(id, BlockMaterial.Wood)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            switch (face)
            {
                case CubeFace.Top:
                    return _top;
                case CubeFace.Bottom:
                    return _bottom;
                // Front and back share one texture, so the table looks alike from both of those
                // sides whatever its placement.
                case CubeFace.Front:
                case CubeFace.Back:
                    return _front;
                // Left, right and any other face value get the side texture.
                default:
                    return _side;
            }
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _top = atlasResources.GetBlockTextureRect("workbench_top");
            _front = atlasResources.GetBlockTextureRect("workbench_front");
            _side = atlasResources.GetBlockTextureRect("workbench_side");
            _bottom = atlasResources.GetBlockTextureRect("wood");
        }
    }
}
