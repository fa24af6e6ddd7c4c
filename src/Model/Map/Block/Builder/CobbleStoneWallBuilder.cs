using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Wall: a column half a block wide and a block tall, and an arm 0.375 wide and 0.8125 high
    /// toward each side the wall joins. A straight run of two opposite sides has no column.
    /// </summary>
    public class CobbleStoneWallBuilder : BlockBuilder, ICobbleStoneWallBuilder
    {
        private const float ArmHalfWidth = 0.1875f;
        private const float ArmHeight = 0.8125f;
        private const float ColumnHalfWidth = 0.25f;

        private static readonly Vector3i[] Sides = { Vector3i.Forward, Vector3i.Back, Vector3i.Right, Vector3i.Left };

        public CobbleStoneWallBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            if (blockData.FacesMask == (int)CubeFaceMask.Empty)
                return false;

            var wall = (CobbleStoneWallBlock)block;
            var metadata = blockData.Metadata;
            if (wall.CheckBuildColumn(map, worldPos))
            {
                AddBox(localPos, worldPos, map, mesh, onlyLight, block,
                    new Vector3(0.5f - ColumnHalfWidth, 0f, 0.5f - ColumnHalfWidth),
                    new Vector3(0.5f + ColumnHalfWidth, 1f, 0.5f + ColumnHalfWidth), CardinalDirections.North, metadata);
            }

            for (var i = 0; i < Sides.Length; i++)
            {
                var side = Sides[i];
                if (!wall.CheckNeighborBlock(map, worldPos + side))
                    continue;

                // The arm runs from the cell's centre to the side it joins.
                var min = new Vector3(0.5f - ArmHalfWidth, 0f, 0.5f - ArmHalfWidth);
                var max = new Vector3(0.5f + ArmHalfWidth, ArmHeight, 0.5f + ArmHalfWidth);
                if (side.X > 0) max.x = 1f;
                if (side.X < 0) min.x = 0f;
                if (side.Z > 0) max.z = 1f;
                if (side.Z < 0) min.z = 0f;
                // Bit 1 of the metadata picks the narrow strips for arms along z.
                var armMetadata = (byte)(side.Z != 0 ? metadata | 2 : metadata & ~2);
                AddBox(localPos, worldPos, map, mesh, onlyLight, block, min, max, CardinalDirections.None, armMetadata);
            }

            return true;
        }

        /// <summary>
        /// Adds the six faces of a box inside the cell, from min to max.
        /// </summary>
        private void AddBox(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, Block block,
            Vector3 min, Vector3 max, CardinalDirections textureDirection, byte metadata)
        {
            var faces = Bounds2Vertices(max - min);
            for (var faceIndex = 0; faceIndex < Faces.Length; faceIndex++)
            {
                var face = Faces[faceIndex];
                if (!onlyLight)
                {
                    BuildUtils.AddFaceIndices(mesh.Vertices.Count, mesh.GetIndices(AtlasResources.GetAtlas(block)));
                    BuildUtils.AddVertices(mesh.Vertices, faces[faceIndex], localPos + min);
                    BuildUtils.AddFaceUV(block.GetFace(face, textureDirection, metadata), mesh.Uv);
                }

                BuildFaceLight(map, face, worldPos, mesh, Color.white, faces[faceIndex].Length, metadata);
            }
        }
    }
}
