using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Environment;
using Planet.Model.Map.Item;
using UnityEngine;
using static UnityEngine.Extensions;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Turns a rectangle of an item or block-item texture into a thin extruded mesh that is shown
    /// as a held or dropped item.
    /// </summary>
    internal class ItemBuilder : IItemBuilder
    {
        private readonly IAtlasResources _atlasResources;
        private readonly ITextureMeshCreator _textureMeshCreator;
        private readonly Matrix4x4 _transformMat;
        private const float Thickness = 1.0f;

        public ItemBuilder(IAtlasResources atlasResources, ITextureMeshCreator textureMeshCreator)
        {
            _atlasResources = atlasResources;
            _textureMeshCreator = textureMeshCreator;

            // Thickness multiplier.
            var thickness = 1.0f * 1.0f / 32;

            // Rotate over 90 degrees on the X-axis so we can view the object perfectly frontal.
            var rotationMat = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(new Vector3(-90, 0, 0)), Vector3.one);

            // Low down the (paper) thickness.
            var scaleMat = Matrix4x4.Scale(Vector3.one * thickness);

            // Get the inverse vector of (0, -Thickness / 2, 0). The quad thickness is then placed
            // in the -Y domain so we can view the object from the top frontal and adding a rotation
            // to 50% to view the block isn't weird occluded.
            var translateMat = Matrix4x4.TRS(new Vector3(-0.5f, -1.0f * thickness * 0.5f, -0.5f), Quaternion.identity, Vector3.one);

            // Applied right to left: scale to 1/32 first, then shift so the quad is centred on X/Z
            // and its thickness sits around Y = 0, then rotate -90 degrees on X.
            _transformMat = rotationMat*translateMat*scaleMat;
        }

        public IMeshData BuildItem(Item.Item item, short metaData, int rgb = 0)
        {

            // Blocks shown as items read from the block-items material, everything else from the
            // item atlas, so the UVs and the final material must come from the same source.
            var itemMaterial = item.IsBlock ? _atlasResources.BlockItemsMaterial : _atlasResources.ItemAtlas.Material;
            var texture2D = (Texture2D)itemMaterial.mainTexture;
            var facesbounds = item.GetFace(metaData);
            
            // Snap each UV edge to a whole texel, e.g. 0.1234 on a 256 px texture gives 31.59,
            // rounds to 32 and becomes 0.125, so the cut-out follows pixel borders.
            facesbounds.xMin = ((float)MathU.RoundToInt(facesbounds.xMin * texture2D.width))/(float)texture2D.width;
            facesbounds.yMin = ((float)MathU.RoundToInt(facesbounds.yMin * texture2D.height))/(float)texture2D.height;

            facesbounds.xMax = ((float)MathU.RoundToInt(facesbounds.xMax * texture2D.width))/(float)texture2D.width;
            facesbounds.yMax = ((float)MathU.RoundToInt(facesbounds.yMax * texture2D.height))/(float)texture2D.height;

            var meshData = _textureMeshCreator.TextureToMeshData(texture2D, facesbounds, Thickness, true);

            for (var i = 0; i < meshData.Vertices.Count; i++)
            {
                // Every vertex gets exactly one colour, keeping Colors in step with Vertices.
                meshData.Vertices[i] = _transformMat.MultiplyPoint3x4(meshData.Vertices[i]);

                // An rgb of 0 means no tint is given and the item's own colour for this metadata
                // is used.
                meshData.Colors.Add(rgb == 0 ? (Color32)item.GetColor(metaData) : BlockColors.ExtractColor(rgb));
            }

            // The mesh is created without an atlas type; this assigns the material chosen above.
            meshData.ReplaceMaterial(AtlasType.None, itemMaterial);
            return meshData;
        }
    }
}
