/*
 * Builds a fence gate as two mirrored halves, each made of two rails and two uprights. The gate
 * lies along one of two axes and swings a quarter turn when open. Build reads axis, open state and
 * swing direction from the metadata, and lowers everything by 3/16 when the block reports a nearby
 * wall. For each half it passes template quads through one fixed chain of rotations and moves.
 * Unlike the fence, both rails and uprights are filtered by the face mask, and each accepted quad
 * gets light even in light-only passes.
 */
namespace Planet.Model.Map.Block.Builder
{
    using System.Collections.Generic;
    using System.Linq;
    using Enums;
    using Model.Atlas;
    using Model.Map.Block.Data;
    using Model.Options;
    using Service.Environment;
    using Service.Map;
    using Tools;
    using Tools.Map;
    using UnityEngine;

    public class FenceGateBuilder : BlockBuilder, IFenceGateBuilder
    {
        /// <summary>
        /// One sixteenth of a block; rails and uprights are sized and moved in these steps.
        /// </summary>
        private const float PixelSize = 0.0625f;

        /// <summary>
        /// Outer upright: x 0 to 2/16, y 5/16 to 1, z 7/16 to 9/16.
        /// </summary>
        private readonly Vector3[][] _vertices = new Vector3[][]
        {
                // front
                new Vector3[] { 
                    new Vector3(0, 0.3125f, 9.0f / 16),
                    new Vector3(0, 1, 9.0f / 16),
                    new Vector3(2.0f / 16, 1, 9.0f / 16),
                    new Vector3(2.0f / 16, 0.3125f, 9.0f / 16)
                },
                // back
                new Vector3[] { 
                    new Vector3(2.0f / 16, 0.3125f, 7.0f / 16),
                    new Vector3(2.0f / 16, 1, 7.0f / 16),
                    new Vector3(0, 1, 7.0f / 16),
                    new Vector3(0, 0.3125f, 7.0f / 16)
                },
                // right
                new Vector3[] { 
                    new Vector3(2.0f / 16, 0.3125f, 9.0f / 16),
                    new Vector3(2.0f / 16, 1, 9.0f / 16),
                    new Vector3(2.0f / 16, 1, 7.0f / 16),
                    new Vector3(2.0f / 16, 0.3125f, 7.0f / 16)
                },
                // left
                new Vector3[] { 
                    new Vector3(0, 0.3125f, 7.0f / 16), 
                    new Vector3(0, 1, 7.0f / 16),
                    new Vector3(0, 1, 9.0f / 16),
                    new Vector3(0, 0.3125f, 9.0f / 16)
                },
                // top
                new Vector3[] { 
                    new Vector3(0, 1, 7.0f / 16),
                    new Vector3(2.0f / 16, 1, 7.0f / 16),
                    new Vector3(2.0f / 16, 1, 9.0f / 16),
                    new Vector3(0, 1, 9.0f / 16),
                },
                // bottom
                new Vector3[] { 
                    new Vector3(0, 0.3125f, 7.0f / 16),
                    new Vector3(0, 0.3125f, 9.0f / 16),
                    new Vector3(2.0f / 16, 0.3125f, 9.0f / 16),
                    new Vector3(2.0f / 16, 0.3125f, 7.0f / 16)
                }
        };

        /// <summary>
        /// Rail running inward from the upright: x 2/16 to 6/16, y 12/16 to 15/16, same z range. It
        /// has only four long faces, and row k is paired with Faces[k] both for the mask test and
        /// for light.
        /// </summary>
        private readonly Vector3[][] _sideVertices = new Vector3[][]
        {
                // front
                new Vector3[] { 
                    new Vector3(2.0f / 16, 15.0f / 16, 9.0f / 16),
                    new Vector3(6.0f / 16, 15.0f / 16, 9.0f / 16),
                    new Vector3(6.0f / 16, 12.0f / 16, 9.0f / 16),
                    new Vector3(2.0f / 16, 12.0f / 16, 9.0f / 16),
                },
                // back
                new Vector3[] { 
                    new Vector3(2.0f / 16, 12.0f / 16, 7.0f / 16),
                    new Vector3(6.0f / 16, 12.0f / 16, 7.0f / 16),
                    new Vector3(6.0f / 16, 15.0f / 16, 7.0f / 16),
                    new Vector3(2.0f / 16, 15.0f / 16, 7.0f / 16),
                },
                // right
                new Vector3[] { 
                    new Vector3(2.0f / 16, 15.0f / 16, 7.0f / 16),
                    new Vector3(6.0f / 16, 15.0f / 16, 7.0f / 16),
                    new Vector3(6.0f / 16, 15.0f / 16, 9.0f / 16),
                    new Vector3(2.0f / 16, 15.0f / 16, 9.0f / 16),
                },
                // bottom
                new Vector3[] { 
                    new Vector3(2.0f / 16, 12.0f / 16, 9.0f / 16),
                    new Vector3(6.0f / 16, 12.0f / 16, 9.0f / 16),
                    new Vector3(6.0f / 16, 12.0f / 16, 7.0f / 16),
                    new Vector3(2.0f / 16, 12.0f / 16, 7.0f / 16),
                },
        };

        public FenceGateBuilder
        (
            IAtlasResources atlasResources,
            ILightCalculationService lightCalcService,
            ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory,
            IOptions options
        ) : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices
        {
            get { return this._vertices; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            // The cast throws InvalidCastException for any other Block type.
            var gateBlock = (FenceGateBlock)block;

            byte facesMask = blockData.FacesMask;
            if (facesMask == 0)
            {
                return false;
            }

            if (facesMask == 128)
            {
                return true;
            }

            // Clears only bit 2, so higher bits remain and any value other than 0 or 2 falls to
            // the -90° axis. Example: metadata 6 is open with fixedDirection 2.
            int fixedDirection = blockData.Metadata & ~(1 << 2);
            bool isOpen = (blockData.Metadata & 4) == 4;

            int rotation = fixedDirection == 2 || fixedDirection == 0 ? 0 : -90;

            // Determine the opening direction of the gate based on the adjacent blocks
            var direction = fixedDirection == 2 || fixedDirection == 1 ? 1 : -1;

            // Determine is this fence gate is placed near another fence or fencegate
            var heightOffset = gateBlock.IsNearWall(map, worldPos, blockData.Metadata) ? 
                new Vector3(0, 3f / 16, 0) : Vector3.zero;

            // i = 0 builds the half at the origin side. i = 1 builds the mirror, turned 180° and
            // moved to the opposite edge.
            for (int i = 0; i < 2; i++)
            {
                // Move the block if it is rotated to X
                var moveAxis = new Vector3(i, 0, i);
                // Example for -90°, i = 0: the template x 0 to 1/8, z 7/16 to 9/16 turns into x
                // -9/16 to -7/16, z 0 to 1/8, and adding (1,0,0) brings it to x 7/16 to 9/16 at
                // the z = 0 edge. For i = 1 the move is (0,0,1), which puts the mirrored half at
                // the far z edge.
                if (rotation == -90)
                {
                    moveAxis = moveAxis + new Vector3(1 - i * 2, 0, 0);
                }

                var openRot = Quaternion.Euler(0, 0, 0);
                var openMove = new Vector3(0, 0, 0);

                if (isOpen)
                {
                    // Each half swings a quarter turn whose sign is set by direction, and openMove
                    // carries it from the pivot back into place. Example: axis 0, direction 1, i =
                    // 0 gives a -90° turn and openMove (0.5625, 0, 0.4375).
                    openRot = Quaternion.Euler(0, direction * -90 + 180 * i, 0);
                    openMove = rotation == 0 ? new Vector3(0.5f * direction + PixelSize - 0.125f * i, 0, 0.5f - i - PixelSize * direction) :
                                               new Vector3(i - 0.5f + PixelSize * direction, 0, 0.5f * direction + PixelSize - 0.125f * i);
                }

                var rotationI = Quaternion.Euler(0, 180 * i, 0);
                var rot = Quaternion.Euler(0, rotation, 0);

                // Build each faces of the block
                for (int j = 0; j < 2; j++)
                {
                    // For j = 1 the rail drops by 6/16, to 6/16 to 9/16 before the wall offset is
                    // applied.
                    Vector3 vertPos = new Vector3(0, j * PixelSize * 6, 0);

                    for (int k = 0; k < this._sideVertices.Length; k++)
                    {
                        if ((facesMask & (1 << k)) == 0)
                        {
                            continue;
                        }

                        // Cloning leaves the template unchanged, and the copy's length is used for
                        // light in light-only passes.
                        Vector3[] vertices = (Vector3[])this._sideVertices[k].Clone();
                        CubeFace face = Faces[k];

                        if (!onlyLight)
                        {
                            for (var v = 0; v < this._sideVertices[k].Length; v++)
                            {
                                // Order matters because every rotation pivots on the origin: lower
                                // by the rail step and wall offset, mirror for the half, turn to
                                // the axis, swing open, then translate by localPos, moveAxis and
                                // openMove.
                                vertices[v] = (this._sideVertices[k][v] - vertPos - heightOffset);
                                vertices[v] = rotationI * vertices[v];
                                vertices[v] = rot * vertices[v];
                                vertices[v] = openRot * vertices[v];
                            }
                            List<int> indices = mesh.GetIndices(AtlasResources.GetAtlas(gateBlock));
                            Rect uv = gateBlock.GetSideFace();

                            BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                            BuildUtils.AddVertices(mesh.Vertices, vertices, localPos + moveAxis + openMove);
                            BuildUtils.AddFaceUV(uv, mesh.Uv);
                        }

                        var pos = worldPos + gateBlock.GetAlphaCoords(face);
                        this.BuildFaceLight(map, face, pos, mesh, Color.white, vertices.Length);
                    }
                }

                // Second loop: the uprights. j = 0 is the outer post and j = 1 an inner upright
                // 6/16 further in.
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0; k < Faces.Length; k++)
                    {
                        if ((facesMask & (1 << k)) == 0)
                        {
                            continue;
                        }

                        Vector3[] vertices = (Vector3[])this.Vertices[k].Clone();
                        CubeFace face = Faces[k];

                        if (!onlyLight)
                        {
                            for (var v = 0; v < this.Vertices[k].Length; v++)
                            {
                                int vertOffset = 1;
                                // Tests for the top edge with a small tolerance. Top corners move
                                // down one pixel and the others up one, so for j = 1 the upright
                                // spans y 6/16 to 15/16 and x 6/16 to 8/16.
                                if (MathU.Approximately(Vertices[k][v].y, 1, 0.000001f))
                                {
                                    vertOffset = -1;
                                }

                                vertices[v] = this.Vertices[k][v] + new Vector3(j * PixelSize * 6, j * PixelSize * vertOffset, 0) - heightOffset;
                                vertices[v] = rotationI * vertices[v];
                                vertices[v] = rot * vertices[v];
                                vertices[v] = openRot * vertices[v];
                            }
                            List<int> indices = mesh.GetIndices(AtlasResources.GetAtlas(gateBlock));
                            // UVs always use the North face with metadata 0, whatever the gate's
                            // state.
                            Rect uv = gateBlock.GetFace(face, CardinalDirections.North, 0);

                            BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                            BuildUtils.AddVertices(mesh.Vertices, vertices, localPos + moveAxis + openMove);
                            BuildUtils.AddFaceUV(uv, mesh.Uv);
                        }

                        var pos = worldPos + gateBlock.GetAlphaCoords(face);
                        // Light comes from the cell the block names for this face, once per
                        // accepted quad.
                        this.BuildFaceLight(map, face, pos, mesh, Color.white, vertices.Length);
                    }
                }
            }

            // Reached for any face mask other than 0 or exactly 128.
            return true;
        }
    }
}
