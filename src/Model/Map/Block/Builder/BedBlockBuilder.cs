/*
 * Builds one bed half's faces and light from the direction stored in its block data, and maps that
 * direction to a yaw. Each face is copied from the fixed bed box and turned. It is then checked
 * against the mask by its turned side, textured by its unturned side, and lit at the cell its
 * turned side faces.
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
    /// One half of a bed: a 9/16 high box turned about the cell's centre to face the bed's
    /// direction. Textures are taken for the unturned faces, light from the faces once turned.
    /// </summary>
    public class BedBlockBuilder : BlockBuilder, IBedBlockBuilder
    {
        private static readonly Vector3 BedSize = new Vector3(1f, 0.5625f, 1f);
        private readonly Vector3[][] _vertices = Bounds2Vertices(BedSize);

        public BedBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices
        {
            // Returns the bed box faces, building them again from BedSize if the field holds none.
            get { return _vertices ?? Bounds2Vertices(BedSize); }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            var facesMask = blockData.FacesMask;

            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            // The direction comes from the data byte, not from the metadata that textures and
            // light use.
            var direction = block.GetDirection(blockData.Data);
            var rotation = Quaternion.Euler(0f, DirectionToYaw(direction), 0f);
            var centre = new Vector3(0.5f, 0f, 0.5f);
            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                var face = Faces[faceIndex];
                var turnedFace = block.TransformFace(face, direction);
                // The top always shows; the other faces follow the mask of the turned face.
                if (face != CubeFace.Top && (facesMask & (1 << (int)turnedFace)) == 0)
                    continue;

                if (!onlyLight)
                {
                    // A fresh array, so the shared _vertices box is never turned in place.
                    var vertices = new Vector3[_vertices[faceIndex].Length];
                    // Each vertex is shifted so the cell's bottom centre is the pivot, turned,
                    // then shifted back. At yaw 90, corner (1,0,0) becomes (0.5,0,-0.5), turns to
                    // (-0.5,0,-0.5) and lands at (0,0,0), still inside the cell.
                    for (var i = 0; i < vertices.Length; i++)
                        vertices[i] = rotation * (_vertices[faceIndex][i] - centre) + centre;

                    BuildUtils.AddFaceIndices(mesh.Vertices.Count, mesh.GetIndices(AtlasResources.GetAtlas(block)));
                    BuildUtils.AddVertices(mesh.Vertices, vertices, localPos);
                    BuildUtils.AddFaceUV(block.GetFace(face, direction, blockData.Metadata), mesh.Uv);
                }

                // Light is read at the cell beside the turned face. The unturned vertex count is
                // used, which equals the turned one.
                BuildFaceLight(map, turnedFace, worldPos + block.GetAlphaCoords(turnedFace), mesh, Color.white,
                    _vertices[faceIndex].Length, blockData.Metadata);
            }

            return true;
        }

        private static float DirectionToYaw(CardinalDirections direction)
        {
            // Quarter turns from north: East is 90, South 180, West 270. North and any other value
            // give 0.
            switch (direction)
            {
                case CardinalDirections.East:
                    return 90f;
                case CardinalDirections.South:
                    return 180f;
                case CardinalDirections.West:
                    return 270f;
                default:
                    return 0f;
            }
        }
    }
}
