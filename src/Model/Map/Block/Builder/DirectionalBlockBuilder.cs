/*
 * Builds a cube whose face textures turn with a direction taken from the block's metadata and
 * world position. Build goes through the faces whose bit is set in the faces mask. Unless only
 * light is asked for, it adds each face's indices, vertices and UV. It then adds untinted light
 * for every face it visits.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Cube whose face textures follow the direction kept in the block's metadata, such as a
    /// furnace's front.
    /// </summary>
    public class DirectionalBlockBuilder : BlockBuilder, IDirectionalBlockBuilder
    {
        public DirectionalBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            var facesMask = blockData.FacesMask;

            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            // Undefined reports success without adding anything.
            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            var vertices = block.Vertices;
            // The direction is worked out once per block and is shared by every face.
            var direction = block.GetDirection(blockData.Metadata, worldPos);
            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                // Bit faceIndex of the mask selects Faces[faceIndex]; faces whose bit is clear get
                // neither geometry nor light.
                if ((facesMask & (1 << faceIndex)) == 0)
                    continue;

                var face = Faces[faceIndex];
                if (!onlyLight)
                {
                    // The indices are built from the vertex count before this face's vertices, so
                    // they point at the vertices added next.
                    BuildUtils.AddFaceIndices(mesh.Vertices.Count, mesh.GetIndices(AtlasResources.GetAtlas(block)));
                    BuildUtils.AddVertices(mesh.Vertices, vertices[faceIndex], localPos);
                    // The UV rect depends on both the face and the direction, so one face can show
                    // the front texture in one placement and a side texture in another.
                    BuildUtils.AddFaceUV(block.GetFace(face, direction, blockData.Metadata), mesh.Uv);
                }

                // Light is sampled at the position shifted by GetAlphaCoords(face), one entry for
                // each vertex of the face.
                BuildFaceLight(map, face, worldPos + block.GetAlphaCoords(face), mesh, Color.white,
                    vertices[faceIndex].Length, blockData.Metadata);
            }

            return true;
        }
    }
}
