/*
 * Builds a fence as a centred post plus two horizontal rails toward each neighbour the block
 * accepts. Build filters the post's six faces through the face mask, adds geometry unless only
 * light is wanted, and always adds light sampled from the cell the block names for that face.
 * BuildSides then tests the four horizontal neighbours and adds rail quads for each connection.
 * The rails do not consult the face mask.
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

    public class FenceBuilder : BlockBuilder, IFenceBuilder
    {
        private const float ThicknessVerticalBlock = 0.25f;


        /// <summary>
        /// The post spans ValueB to ValueC (0.375 to 0.625) in x and z. Rails run from ValueA to
        /// ValueD (0.125 to 0.5) out from the centre, and from ValueE to ValueF (-0.0625 to 0.0625)
        /// across it.
        /// </summary>
        private const float ValueA = 0.125f;
        private const float ValueB = 0.375f;
        private const float ValueC = 0.625f;
        private const float ValueD = 0.5f;
        private const float ValueE = -0.0625f;
        private const float ValueF = 0.0625f;

        /// <summary>
        /// Post box in cell coordinates: full height and 0.25 wide, centred in x and z.
        /// </summary>
        private readonly Vector3[][] _vertices = new Vector3[][]
           {
                // front
                new Vector3[] { 
                    new Vector3(ValueB, 0, ValueC),
                    new Vector3(ValueB, 1, ValueC),
                    new Vector3(ValueC, 1, ValueC),
                    new Vector3(ValueC, 0, ValueC)
                },
                // back
                new Vector3[] { 
                    new Vector3(ValueC, 0, ValueB),
                    new Vector3(ValueC, 1, ValueB),
                    new Vector3(ValueB, 1, ValueB),
                    new Vector3(ValueB, 0, ValueB),
                },
                // right
                new Vector3[] { 
                    new Vector3(ValueC, 0, ValueC),
                    new Vector3(ValueC, 1, ValueC),
                    new Vector3(ValueC, 1, ValueB),
                    new Vector3(ValueC, 0, ValueB),
                },
                // left
                new Vector3[] { 
                    new Vector3(ValueB, 0, ValueB),
                    new Vector3(ValueB, 1, ValueB),
                    new Vector3(ValueB, 1, ValueC),
                    new Vector3(ValueB, 0, ValueC)
                },
                // top
                new Vector3[] { 
                    new Vector3(ValueB, 1, ValueB),
                    new Vector3(ValueC, 1, ValueB),
                    new Vector3(ValueC, 1, ValueC),
                    new Vector3(ValueB, 1, ValueC)
                },
                // bottom
                new Vector3[] { 
                    new Vector3(ValueB, 0, ValueB),
                    new Vector3(ValueB, 0, ValueC),
                    new Vector3(ValueC, 0, ValueC),
                    new Vector3(ValueC, 0, ValueB)
                }
            };

        /// <summary>
        /// One rail, in coordinates relative to the cell centre, laid along +x between heights 0.75
        /// and 0.9375. It has only four long faces and no end caps. The third and fourth rows are
        /// its horizontal upper and lower faces, and BuildSides pairs row k with Faces[k] for
        /// light.
        /// </summary>
        private readonly Vector3[][] _sideVertices = new Vector3[][]
          {
                // front
                new Vector3[] { 
                    new Vector3(ValueA, 0.75f, ValueE),
                    new Vector3(ValueD, 0.75f, ValueE),
                    new Vector3(ValueD, 0.9375f, ValueE),
                    new Vector3(ValueA, 0.9375f, ValueE)
                },
                // back
                new Vector3[] { 
                   new Vector3(ValueA, 0.9375f, ValueF),
                    new Vector3(ValueD, 0.9375f, ValueF),
                    new Vector3(ValueD, 0.75f, ValueF),
                    new Vector3(ValueA, 0.75f, ValueF)
                },
                // right
                new Vector3[] { 
                    new Vector3(ValueA, 0.9375f, ValueE),
                    new Vector3(ValueD, 0.9375f, ValueE),
                    new Vector3(ValueD, 0.9375f, ValueF),
                    new Vector3(ValueA, 0.9375f, ValueF)
                },
                // left
                new Vector3[] { 
                    new Vector3(ValueA, 0.75f, ValueF),
                    new Vector3(ValueD, 0.75f, ValueF),
                    new Vector3(ValueD, 0.75f, ValueE),
                    new Vector3(ValueA, 0.75f, ValueE)
                }
          };

        public FenceBuilder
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
            byte facesMask = blockData.FacesMask;
            if (facesMask == 0)
            {
                // Returns false with nothing built when no face bit is set.
                return false;
            }

            if (facesMask == 128)
            {
                // A mask of exactly 128 (bit 7 alone) returns true with nothing built, rails
                // included.
                return true;
            }

            // Build each faces of the block
            for (int i = 0; i < Faces.Length; i++)
            {
                if ((facesMask & (1 << i)) == 0)
                {
                    continue;
                }

                // Retrieve the id of the current faces from the texture atlas
                CubeFace face = Faces[i];

                if (!onlyLight)
                {
                    // Geometry comes from the block's own vertex table. The light count below uses
                    // this builder's table, which has four corners per face.
                    this.BuildFace(face, block, localPos, mesh, block.Vertices[i], blockData.Metadata);
                }

                // Light is sampled from the cell the block names for this face, offset from the
                // world position.
                Vector3i lightPos = worldPos + block.GetAlphaCoords(face);

                // Texture atlas light level
                this.BuildFaceLight(map, face, lightPos, mesh, Color.white, this.Vertices[i].Length);
            }

            // Build side frame
            this.BuildSides(localPos, worldPos, map, mesh, (FenceBlock)block, onlyLight);

            return true;
        }

        private void BuildSides(Vector3 localPos, Vector3i worldPos, IMap map, IMeshData mesh, FenceBlock block, bool onlyLight)
        {
            Vector3 centerPoint = new Vector3(0.5f, 0, 0.5f);

            // Steps through 0, 90, 180 and 270 degrees. Each angle is paired with the neighbour
            // that gets the rail built along +x and turned by that angle about the cell centre.
            for (int i = 0; i < 360; i += 90)
            {
                Vector3i relativePos = Vector3i.Zero;

                switch (i)
                {
                    case (0):
                        relativePos = Vector3i.Right;
                        break;
                    case (90):
                        relativePos = Vector3i.Back;
                        break;
                    case (180):
                        relativePos = Vector3i.Left;
                        break;
                    case (270):
                        relativePos = Vector3i.Forward;
                        break;
                }

                // The block decides whether to connect. A rejected neighbour gets no rail, neither
                // geometry nor light.
                if (!block.CheckNeighborBlock(map, worldPos, relativePos))
                {
                    continue;
                }

                var rot = Quaternion.Euler(0, i, 0);
                for (int j = 0; j < 2; j++)
                {
                    // For j = 1 the rail drops by 0.375, giving rails at 0.75 to 0.9375 and at
                    // 0.375 to 0.5625.
                    Vector3 vertPos = new Vector3(0, j * ValueB, 0);
                    for (int k = 0; k < this._sideVertices.Length; k++)
                    {
                        // Cloning leaves the shared template unchanged. In light-only passes the
                        // copy still supplies the vertex count.
                        Vector3[] vertices = (Vector3[])this._sideVertices[k].Clone();
                        CubeFace face = Faces[k];

                        if (!onlyLight)
                        {
                            for (var v = 0; v < this._sideVertices[k].Length; v++)
                            {
                                vertices[v] = (this._sideVertices[k][v] - vertPos);
                                // Rotates about the cell centre because the template is
                                // centre-relative. Example at 0°: after centerPoint is added, x
                                // 0.125 to 0.5 becomes 0.625 to 1.0, running from the post's face
                                // to the cell edge.
                                vertices[v] = rot * vertices[v];
                            }

                            List<int> indices = mesh.GetIndices(AtlasResources.GetAtlas(block));
                            Rect uv = block.GetSideFace();

                            // The index base is taken before the rail corners are appended.
                            BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                            BuildUtils.AddVertices(mesh.Vertices, vertices, localPos + centerPoint);
                            BuildUtils.AddFaceUV(uv, mesh.Uv);
                        }

                        var pos = worldPos + block.GetAlphaCoords(face);
                        // Each rail face gets light even when no geometry was added, keeping light
                        // entries in step with the quads.
                        this.BuildFaceLight(map, face, pos, mesh, Color.white, vertices.Length);
                    }
                }
            }
        }
    }
}
