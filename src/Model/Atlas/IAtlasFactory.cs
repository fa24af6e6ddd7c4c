/*
 * Builds an atlas of the given type from any number of materials.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas
{
    public interface IAtlasFactory
    {
        IAtlas CreateAtlas(AtlasType atlasType, params Material[] materials);
    }
}
