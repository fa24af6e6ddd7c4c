/*
 * Builds the mesh of a cube tinted by Build's rgb argument. While SimpleLight is false, as it is
 * in this class, Build hands the whole job, rgb included, to the plain cube builder. A subclass
 * that turns SimpleLight on gets the loop below instead: one tinted light entry for each face
 * whose bit is set in the faces mask, with geometry added only when more than light is asked for.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Cube tinted by the rgb argument of Build. With SimpleLight each face takes its own light
    /// only; otherwise the cube is lit as the plain builder lights it.
    /// </summary>
    public class ColoredBlockBuilder : BlockBuilder, IColoredBlockBuilder
    {
        public ColoredBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        /// <summary>
        /// A virtual switch: a subclass overrides it to choose the per-face lighting path in Build.
        /// </summary>
        public virtual bool SimpleLight
        {
            get { return false; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            if (!SimpleLight)
                return base.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block, rgb);

            var vertices = block.Vertices;
            var facesMask = blockData.FacesMask;

            // Empty means nothing is drawn, so false is returned.
            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            // Undefined reports success without adding any geometry or light.
            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            // The colour is extracted once and shared by every face of the block.
            Color color = BlockColors.ExtractColor(rgb);
            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                // Bit faceIndex of the mask selects Faces[faceIndex]; for example, mask 5 builds
                // faces 0 and 2 only.
                if ((facesMask & (1 << faceIndex)) == 0)
                    continue;

                var face = Faces[faceIndex];
                // When onlyLight is set, only light is added here, with no indices, vertices or
                // UVs for the face.
                if (!onlyLight)
                    BuildFace(face, block, localPos, mesh, vertices[faceIndex], blockData.Metadata);

                // Light is sampled at the world position shifted by GetAlphaCoords(face), with the
                // face's vertex count.
                BuildFaceLight(map, face, worldPos + block.GetAlphaCoords(face), mesh, color,
                    vertices[faceIndex].Length, blockData.Metadata);
            }

            return true;
        }
    }
}
