/*
 * Makes a cloud texture from a single size value and a density.
 */
using UnityEngine;

namespace Planet.Model.Environment
{
    public interface ICloudTextureGenerator
    {
        Texture2D GenerateTexture(int size, float density);
    }
}
