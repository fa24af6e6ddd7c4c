/*
 * Turns a texture, or a rectangle of it, into mesh data, optionally with a thickness and outline
 * vertex reuse. In the two thickness overloads the atlas defaults to null, while the other two
 * overloads require it.
 */
using Planet.Model.Atlas;
using Planet.Model.Map;
using UnityEngine;

namespace Planet.Model.Environment
{
    public interface ITextureMeshCreator
    {
        IMeshData TextureToMeshData(Texture2D texture, IAtlas atlas);

        IMeshData TextureToMeshData(Texture2D texture, Rect rect, IAtlas atlas);

        IMeshData TextureToMeshData(Texture2D texture, float thickness, bool outlineReuseVerts, IAtlas atlas = null);

        IMeshData TextureToMeshData(Texture2D texture, Rect rect, float thickness, bool outlineReuseVerts, IAtlas atlas = null);
    }
}
