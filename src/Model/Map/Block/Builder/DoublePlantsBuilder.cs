/*
 * Builds a plant that fills two cells. The cross-shaped stem comes from CrossBuilder, and the
 * upper cell also gets a tilted, double-sided head. Build adds the head only when the metadata
 * marks the upper half with no low bits set, then always hands over to the base class for the
 * cross.
 */
namespace Planet.Model.Map.Block.Builder
{
    using System.Collections.Generic;
    using Enums;
    using Model.Atlas;
    using Service.Environment;
    using Service.Map;
    using Tools;
    using Tools.Map;
    using UnityEngine;
    using Model.Options;
    public class DoublePlantsBuilder : CrossBuilder, IDoublePlantsBuilder
    {
        // The vertices for the head of the flower
        protected Vector3[] HeadVertices =
        {
            new Vector3(0.88f, 0f, 0f),
            new Vector3(0f, 0.88f, 0f),
            new Vector3(0f, 0.88f, 1f),
            new Vector3(0.88f, 0f, 1f),
            new Vector3(0.87f, 0f, 0f),
            new Vector3(0f, 0.87f, 0f),
            new Vector3(0f, 0.87f, 1f),
            new Vector3(0.87f, 0f, 1f),
        };

        // The indices for the head of the flower
        protected int[] HeadIndices =
        {
            0, 1, 2, 0, 2, 3,
            3, 2, 1, 3, 1, 0,
            4, 5, 6, 4, 6, 7,
            7, 6, 5, 7, 5, 4
        };

        public DoublePlantsBuilder(
            IAtlasResources atlasResources,
            ILightCalculationService lightCalcService,
            ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory,
            IOptions options
            ) : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
            // The held-item mesh takes its texture from the top face.
            this.DefaultToolFace = CubeFace.Top;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            // Forces bit 3 (value 8) so the tool mesh is built as an upper half.
            return base.BuildTool(block, (byte)(metaData | 8));
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            // Example: Data 8 builds the head, while Data 9 or 0 does not.
            if ((blockData.Data & 8) == 8 && (byte)(blockData.Data & 7) == 0)
            {
                if (!onlyLight)
                {
                    // Add the indices for the head of the flower
                    BuildUtils.AddIndices(mesh.GetIndices(this.AtlasResources.GetAtlas(block)), this.HeadIndices, mesh.Vertices.Count);

                    // Add the vertices for the head of the flower
                    BuildUtils.AddVertices(mesh.Vertices, this.HeadVertices, localPos);

                    // Add texture, one for top side, one for bottom side
                    List<Vector2> uvs = mesh.Uv;

                    // The first quad gets the top texture and the second the bottom one, in the
                    // same order as HeadVertices.
                    BuildUtils.AddFaceUV(block.GetFace(CubeFace.Top, CardinalDirections.North, blockData.Metadata), uvs);
                    BuildUtils.AddFaceUV(block.GetFace(CubeFace.Bottom, CardinalDirections.North, blockData.Metadata), uvs);
                }

                // Light is added even in light-only passes. The count 8 matches the eight head
                // corners.
                this.BuildFaceLight(map, CubeFace.Top, worldPos, mesh, Color.white, 8);
            }

            // The cross is always added, after the head.
            return base.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block);
        }
    }
}
