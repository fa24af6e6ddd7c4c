/*
 * Builds a block from the block's own per-face vertex sets instead of a table held by the builder.
 * For each face set in the mask it adds geometry through the base BuildFace unless only light is
 * wanted, then always adds white light data, passing the block metadata along. An empty mask
 * returns false, and an undefined mask returns true with nothing added.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Environment;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class SimpleLightBlockBuilder : BlockBuilder, ISimpleLightBlockBuilder
    {
        public SimpleLightBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources, lightCalcService, sunLightService,
            meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            var vertices = block.Vertices;

            var facesMask = blockData.FacesMask;

            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                if ((facesMask & (1 << faceIndex)) != 0)
                {
                    var face = Faces[faceIndex];

                    if (!onlyLight)
                    {
                        // vertices[faceIndex] must line up with the Faces order, since both are
                        // read with the same faceIndex.
                        BuildFace(face, block, localPos, mesh, vertices[faceIndex], blockData.Metadata);
                    }

                    // Light is added even when onlyLight skips geometry, using the vertex count of
                    // that face's own set.
                    BuildFaceLight(map, face, worldPos + block.GetAlphaCoords(face), mesh, Color.white, vertices[faceIndex].Length, blockData.Metadata);
                }
            }
            return true;
        }
    }
}
