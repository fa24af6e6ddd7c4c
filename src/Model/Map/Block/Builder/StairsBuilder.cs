/*
 * Builds stairs as a lower slab plus one or two upper pieces. Their shape depends on the facing in
 * the low two data bits, an upside-down flag in bit 0x4, and the neighbours in front of and behind
 * the stairs. Build runs one pass per piece: it asks the block for that piece's visible faces,
 * reshapes a copy of the half-height quad table, adds indices, vertices and UVs, then light.
 * BuildTool makes the held-item mesh from a fixed two-piece shape.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Environment;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;
using static UnityEngine.Extensions;

namespace Planet.Model.Map.Block.Builder
{
    public class StairsBuilder : BlockBuilder, IStairsBuilder
    {
        /// <summary>
        /// Shifts the origin-centred quads into the cell localPos..localPos+1.
        /// </summary>
        private readonly Vector3 _correction = new Vector3(0.5f, 0.5f, 0.5f);
        /// <summary>
        /// A half-height cube: the same six quads as a full cube centred on the origin, but with
        /// the top at y = 0, so each piece starts as the slab from y = -0.5 to 0 and is then cut
        /// and raised.
        /// </summary>
        private readonly Vector3[][] _vertices = new Vector3[][]
        {
            new Vector3[4]{
                new Vector3(-0.5f, -0.5f, 0.5f),
                new Vector3(-0.5f, 0f, 0.5f),
                new Vector3(0.5f, 0f, 0.5f),
                new Vector3(0.5f, -0.5f, 0.5f)
            },
            new Vector3[4]{
                new Vector3(0.5f, -0.5f, -0.5f),
                new Vector3(0.5f, 0f, -0.5f),
                new Vector3(-0.5f, 0f, -0.5f),
                new Vector3(-0.5f, -0.5f, -0.5f)
            },
            new Vector3[4]{
                new Vector3(0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, 0f, 0.5f),
                new Vector3(0.5f, 0f, -0.5f),
                new Vector3(0.5f, -0.5f, -0.5f)
            },
            new Vector3[4]{
                new Vector3(-0.5f, -0.5f, -0.5f),
                new Vector3(-0.5f, 0f, -0.5f),
                new Vector3(-0.5f, 0f, 0.5f),
                new Vector3(-0.5f, -0.5f, 0.5f)
            },
            new Vector3[4]{
                new Vector3(0.5f, 0f, -0.5f),
                new Vector3(0.5f, 0f, 0.5f),
                new Vector3(-0.5f, 0f, 0.5f),
                new Vector3(-0.5f, 0f, -0.5f)
            },
            new Vector3[4]{
                new Vector3(-0.5f, -0.5f, -0.5f),
                new Vector3(-0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, -0.5f)
            }
        };

        public StairsBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        { }

        public override Vector3[][] Vertices
        {
            get { return _vertices; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            var stairsBlock = (StairsBlock) block;

            // 1 when bit 0x4 is set; it lifts the slab into the upper half and drops the later
            // pieces into the lower half.
            var upsideDown = (blockData.Data & 0x4) == 0x4 ? 1 : 0;
            Vector3i dir;
            Vector3i revDir;
            dir = new Vector3i();
            revDir = new Vector3i();
            // The two low bits cover all four cases, so dir and revDir are always set, and revDir
            // is always the opposite of dir.
            switch (blockData.Data & 0x3)
            {
                case 3: // Forward
                    dir = Vector3i.Forward;
                    revDir = Vector3i.Back;
                    break;
                case 1: // Right
                    dir = Vector3i.Right;
                    revDir = Vector3i.Left;
                    break;
                case 2: // Back
                    dir = Vector3i.Back;
                    revDir = Vector3i.Forward;
                    break;
                case 0: // Left
                    dir = Vector3i.Left;
                    revDir = Vector3i.Right;
                    break;
            }


            // r checks the neighbour in the facing direction and r2 the one behind; below, each is
            // handled as -1, 0 or 1, which picks the side a piece is cut on.
            var r = stairsBlock.CheckNeighborBlock(map, worldPos, worldPos + dir);
            var r2 = stairsBlock.CheckNeighborBlock(map, worldPos, worldPos + revDir);

            // Pass 0 is the slab and pass 1 the step; a third pass runs only when r is nonzero.
            for (var i = 0; i < 2 + MathU.Abs(r); i++)
            {
                var facesMask = stairsBlock.GetVisibleFaces(blockData, worldPos, map, i);


                // An empty mask on any pass ends the whole build with false, even after earlier
                // passes added geometry; an undefined mask likewise ends it with true.
                if (facesMask == (int) CubeFaceMask.Empty)
                    return false;

                if (facesMask == (int) CubeFaceMask.Undefined)
                    return true;


                for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
                {
                    if ((facesMask & (1 << faceIndex)) != 0)
                    {
                        // Works on a copy so the shared quad table stays unchanged between passes
                        // and calls.
                        var vertices = (Vector3[]) Vertices[faceIndex].Clone();
                        
                        if (!onlyLight)
                        {
                            var fw = false;

                            for (var vi = 0; vi < Vertices[faceIndex].Length; vi++)
                            {
                                var vert = Vector3.zero;
                                var leftVertOffset = Vector3.zero;
                                var rightVertOffset = Vector3.zero;

                                // With a value of 1 the offset is (min(x,0), 0, max(z,0)), and
                                // with -1 it is (max(x,0), 0, min(z,0)). E.g. x = -0.5 under 1
                                // gives -0.5, which the subtraction below turns into x = -0.5 -
                                // (-0.5) = 0, pulling that edge in.
                                if (r2 == 1)
                                {
                                    rightVertOffset = new Vector3(MathU.Min(Vertices[faceIndex][vi].x, 0), 0,
                                        MathU.Max(Vertices[faceIndex][vi].z, 0));
                                }
                                else if (r2 == -1)
                                {
                                    rightVertOffset = new Vector3(MathU.Max(Vertices[faceIndex][vi].x, 0), 0,
                                        MathU.Min(Vertices[faceIndex][vi].z, 0));
                                }
                                if (r == 1)
                                {
                                    leftVertOffset = new Vector3(MathU.Min(Vertices[faceIndex][vi].x, 0), 0,
                                        MathU.Max(Vertices[faceIndex][vi].z, 0));
                                }
                                else if (r == -1)
                                {
                                    leftVertOffset = new Vector3(MathU.Max(Vertices[faceIndex][vi].x, 0), 0,
                                        MathU.Min(Vertices[faceIndex][vi].z, 0));
                                }
                                // Per facing, one axis is halved and the other takes the corner
                                // offset. E.g. for case 3 with r2 = 0, z = 0.5 becomes 0.5 - 0.5 =
                                // 0 and z = -0.5 stays, so the step spans z -0.5..0. The third
                                // pass, when r2 is 0, halves the opposite side and uses the r
                                // offsets.
                                switch (blockData.Data & 0x3)
                                {
                                    case 3:
                                        // fw is set for pieces after the slab: on x-facing quads 2
                                        // and 3 for facings 3 and 2, and on z-facing quads 0 and 1
                                        // for facings 1 and 0.
                                        if (faceIndex == 2 || faceIndex == 3)
                                        {
                                            fw = (i != 0);
                                        }
                                        vert = new Vector3(rightVertOffset.x, 0, MathU.Max(Vertices[faceIndex][vi].z, 0));
                                        if (i > 1 && r2 == 0)
                                            vert = new Vector3(leftVertOffset.x, 0, MathU.Min(Vertices[faceIndex][vi].z, 0));
                                        break;
                                    case 1:
                                        if (faceIndex == 0 || faceIndex == 1)
                                        {
                                            fw = (i != 0);
                                        }
                                        vert = new Vector3(MathU.Max(Vertices[faceIndex][vi].x, 0), 0, rightVertOffset.z);
                                        if (i > 1 && r2 == 0)
                                            vert = new Vector3(MathU.Min(Vertices[faceIndex][vi].x, 0), 0, leftVertOffset.z);
                                        break;
                                    case 2:
                                        if (faceIndex == 2 || faceIndex == 3)
                                        {
                                            fw = (i != 0);
                                        }
                                        vert = new Vector3(rightVertOffset.x, 0, MathU.Min(Vertices[faceIndex][vi].z, 0));
                                        if (i > 1 && r2 == 0)
                                            vert = new Vector3(leftVertOffset.x, 0, MathU.Max(Vertices[faceIndex][vi].z, 0));
                                        break;
                                    case 0:
                                        if (faceIndex == 0 || faceIndex == 1)
                                        {
                                            fw = (i != 0);
                                        }
                                        vert = new Vector3(MathU.Min(Vertices[faceIndex][vi].x, 0), 0, rightVertOffset.z);
                                        if (i > 1 && r2 == 0)
                                            vert = new Vector3(MathU.Max(Vertices[faceIndex][vi].x, 0), 0, leftVertOffset.z);
                                        break;
                                }
                                // m = min(i,1) is 0 for the slab and 1 otherwise. The slab rises
                                // by 0.5*upsideDown (-0.5..0, or 0..0.5 upside down) and later
                                // pieces by 0.5*(1-upsideDown) (0..0.5, or -0.5..0 upside down); x
                                // and z are cut only when m = 1.
                                vertices[vi] = Vertices[faceIndex][vi] - new Vector3(
                                                  MathU.Min(i, 1) * vert.x,
                                                  -MathU.Min(i, 1) * 0.5f - (upsideDown*0.5f - upsideDown*MathU.Min(i, 1)),
                                                  MathU.Min(i, 1) * vert.z);
                            }

                            var faceIndexes = mesh.GetIndices(AtlasResources.GetAtlas(stairsBlock));
                            var faceBounds = stairsBlock.GetFace(Faces[faceIndex], CardinalDirections.North,
                                blockData.Metadata);

                            // Any third piece, and a step when r2 is nonzero, always use fw =
                            // true.
                            if (i > 1 || (i > 0 && r2 != 0))
                                fw = true;

                            // The slab keeps the North texture from GetFace; every later piece
                            // takes its bounds from GetTopFace.
                            if (i > 0)
                                faceBounds = stairsBlock.GetTopFace(Faces[faceIndex], blockData, fw);

                            // The index base must be read before the vertices are appended.
                            BuildUtils.AddFaceIndices(mesh.Vertices.Count, faceIndexes);

                            BuildUtils.AddVertices(mesh.Vertices, vertices, localPos + _correction);

                            BuildUtils.AddFaceUV(faceBounds, mesh.Uv);
                        }

                        var neighborPosition = worldPos + stairsBlock.GetAlphaCoords(Faces[faceIndex]);
                        // Light is added for every visible face of every pass, even when onlyLight
                        // skips geometry.
                        BuildFaceLight(map, Faces[faceIndex], neighborPosition, mesh, Color.white, vertices.Length, 0);

                    }
                }
            }

            return true;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var stairsBlock = (StairsBlock) block;

            // Only two pieces and no neighbour or upside-down handling, so the item is always the
            // plain straight shape.
            var meshData = MeshDataFactory.Create(MeshDataTypes.Cube);
            for (var i = 0; i < 2; i++)
            {
                for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
                {
                    var face = Faces[faceIndex];

                    // Faces without texture bounds are skipped in both pieces.
                    if (stairsBlock.GetFace(face, CardinalDirections.North, metaData).Equals(Rect.zero))
                        continue;
                    var vertices = (Vector3[]) Vertices[faceIndex].Clone();
                    for (var vi = 0; vi < Vertices[faceIndex].Length; vi++)
                    {
                        // For i = 1, the x < 0 half is pulled to x = 0 and everything rises by
                        // 0.5. Corner (-0.5,-0.5,z) becomes (0,0,z) and (0.5,0,z) becomes
                        // (0.5,0.5,z), giving a step over x 0..0.5 and y 0..0.5.
                        vertices[vi] = Vertices[faceIndex][vi] - new Vector3(i*MathU.Min(Vertices[faceIndex][vi].x, 0), i*-0.5f, 0);
                    }

                    // Added at the origin without _correction, so the item mesh stays centred.
                    BuildFace(Faces[faceIndex], stairsBlock, Vector3.zero, meshData, vertices, metaData);
                    BuildSimpleFaceLight(Faces[faceIndex], meshData, 4);
                }
            }
            // Geometry filed under the block's atlas is switched to the item material.
            meshData.ReplaceMaterial(AtlasResources.GetAtlas(block).Type, AtlasResources.BlockItemsMaterial);

            return meshData;
        }
    }
}
