/*
 * A texture atlas: one shared texture with one or more materials, reachable by index, together
 * with its atlas type and material count.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas
{
    public interface IAtlas
    {
        Material this[int index] { get; }
        Material Material { get; }
        Texture2D Texture { get; set; }
        AtlasType Type { get; }
        int MaterialCount { get; }
    }
}
