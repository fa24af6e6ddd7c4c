using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas
{
    /// <summary>
    /// Makes the atlases the block and item meshes are drawn with.
    /// </summary>
    public class AtlasFactory : IAtlasFactory
    {
        public IAtlas CreateAtlas(AtlasType atlasType, params Material[] materials)
        {
            return new Atlas(atlasType, materials);
        }
    }
}
