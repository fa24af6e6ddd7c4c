/*
 * Maps integer item ids to tool categories through one static dictionary shared by all callers;
 * five categories get five ids each, and Bow and FishingRod get one each.
 */
using System.Collections.Generic;

namespace Planet.Enums
{
    public class ToolCollection
    {
        #region Public properties

        /// <summary>
        /// Indexing an id that is not listed throws KeyNotFoundException, so TryGetValue fits
        /// lookups of arbitrary ids; readonly fixes only the reference, and entries can still be
        /// changed.
        /// </summary>
        public static readonly Dictionary<int, ToolType> Types = new Dictionary<int, ToolType> {
            {268, ToolType.Sword},
            {272, ToolType.Sword},
            {267, ToolType.Sword},
            {283, ToolType.Sword},
            {276, ToolType.Sword},
            {271, ToolType.Axe},
            {275, ToolType.Axe},
            {258, ToolType.Axe},
            {286, ToolType.Axe},
            {279, ToolType.Axe},
            {270, ToolType.PickAxe},
            {274, ToolType.PickAxe},
            {257, ToolType.PickAxe},
            {285, ToolType.PickAxe},
            {278, ToolType.PickAxe},
            {269, ToolType.Shovel},
            {273, ToolType.Shovel},
            {256, ToolType.Shovel},
            {284, ToolType.Shovel},
            {277, ToolType.Shovel},
            {290, ToolType.Hoe},
            {291, ToolType.Hoe},
            {292, ToolType.Hoe},
            {294, ToolType.Hoe},
            {293, ToolType.Hoe},
            {261, ToolType.Bow},
            {346, ToolType.FishingRod}
        };

        #endregion
    }
}
