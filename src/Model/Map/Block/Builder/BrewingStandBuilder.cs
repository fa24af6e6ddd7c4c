/*
 * Builds the mesh for a brewing stand from three parts: a thin central column, three small base
 * slabs, and three upright panels turned 120 degrees apart around the block centre. Each part adds
 * quad indices, vertices and UVs to the shared mesh unless onlyLight is set. Light is added for
 * every quad either way, using that quad's vertex count, so light entries line up with the
 * geometry of a full build. The column and slabs obey the face mask, but the panels are added
 * whenever the block is built at all. Each part passes the metadata to GetFace with a different
 * bit set: 16, 8, or both.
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
    public class BrewingStandBuilder : BlockBuilder, IBrewingStandBuilder
    {
        /// <summary>
        /// Pivot for the panels: _sideVertices start at the origin, so after rotation they are
        /// shifted to the block centre (0.5, 0, 0.5) on the X/Z plane.
        /// </summary>
        private readonly Vector3 _sideCorrection = new Vector3(0.5f, 0, 0.5f);

        /// <summary>
        /// Positions of the three base slabs relative to _bottomVertices. The slab template covers
        /// x 0.3125–0.6875 and z 0.0625–0.4375. The second offset moves it to x 0.0625–0.4375 and z
        /// 0.5–0.875, and the third moves it to x 0.5625–0.9375 at the same depth.
        /// </summary>
        private readonly Vector3[] _bottomOffset = new Vector3[3]
        {
            Vector3.zero, new Vector3(-0.25f, 0, 0.4375f), new Vector3(0.25f, 0f, 0.4375f)
        };

        /// <summary>
        /// Central column, 0.125 wide (x and z from 0.4375 to 0.5625) and 0.875 tall. Entries
        /// follow the order of Faces, because face i is drawn from vertices[i] and gated by bit i
        /// of the mask.
        /// </summary>
        private readonly Vector3[][] _centralVertices = new Vector3[6][]
        {
            new Vector3[4] // Fr
            {
                new Vector3(0.4375f, 0, 0.5625f), new Vector3(0.4375f, 0.875f, 0.5625f),
                new Vector3(0.5625f, 0.875f, 0.5625f), new Vector3(0.5625f, 0, 0.56250f)
            },
            new Vector3[4] // Bk
            {
                new Vector3(0.5625f, 0, 0.4375f), new Vector3(0.5625f, 0.875f, 0.4375f),
                new Vector3(0.4375f, 0.875f, 0.4375f), new Vector3(0.4375f, 0.0f, 0.4375f)
            },
            new Vector3[4] // R
            {
                new Vector3(0.5625f, 0, 0.5625f), new Vector3(0.5625f, 0.875f, 0.5625f),
                new Vector3(0.5625f, 0.875f, 0.4375f), new Vector3(0.5625f, 0f, 0.4375f)
            },
            new Vector3[4] // L
            {
                new Vector3(0.4375f, 0f, 0.4375f), new Vector3(0.4375f, 0.875f, 0.4375f),
                new Vector3(0.4375f, 0.875f, 0.5625f), new Vector3(0.4375f, 0f, 0.5625f)
            },
            new Vector3[4] // T
            {
                new Vector3(0.5625f, 0.875f, 0.4375f), new Vector3(0.5625f, 0.875f, 0.5625f),
                new Vector3(0.4375f, 0.875f, 0.5625f), new Vector3(0.4375f, 0.875f, 0.4375f)
            },
            new Vector3[4] // Lw
            {
                new Vector3(0.4375f, 0f, 0.4375f), new Vector3(0.4375f, 0f, 0.5625f),
                new Vector3(0.5625f, 0f, 0.5625f), new Vector3(0.5625f, 0f, 0.4375f)
            },
        };

        /// <summary>
        /// Template for one base slab, 0.375 by 0.375 and 0.125 high, placed three times through
        /// _bottomOffset, with the same face order as the column.
        /// </summary>
        private readonly Vector3[][] _bottomVertices = new Vector3[6][]
        {
            new Vector3[4] // Fr
            {
                new Vector3(0.3125f, 0, 0.4375f), new Vector3(0.3125f, 0.125f, 0.4375f),
                new Vector3(0.6875f, 0.125f, 0.4375f), new Vector3(0.6875f, 0, 0.4375f)
            },
            new Vector3[4] // Bk
            {
                new Vector3(0.6875f, 0, 0.0625f), new Vector3(0.6875f, 0.125f, 0.0625f),
                new Vector3(0.3125f, 0.125f, 0.0625f), new Vector3(0.3125f, 0, 0.0625f)
            },
            new Vector3[4] // R
            {
                new Vector3(0.6875f, 0, 0.4375f), new Vector3(0.6875f, 0.125f, 0.4375f),
                new Vector3(0.6875f, 0.125f, 0.0625f), new Vector3(0.6875f, 0f, 0.0625f)
            },
            new Vector3[4] // L
            {
                new Vector3(0.3125f, 0f, 0.0625f), new Vector3(0.3125f, 0.125f, 0.0625f),
                new Vector3(0.3125f, 0.125f, 0.4375f), new Vector3(0.3125f, 0, 0.4375f)
            },
            new Vector3[4] // T
            {
                new Vector3(0.6875f, 0.125f, 0.0625f), new Vector3(0.6875f, 0.125f, 0.4375f),
                new Vector3(0.3125f, 0.125f, 0.4375f), new Vector3(0.3125f, 0.125f, 0.0625f)
            },
            new Vector3[4] // Lw
            {
                new Vector3(0.3125f, 0, 0.0625f), new Vector3(0.3125f, 0f, 0.4375f),
                new Vector3(0.6875f, 0, 0.4375f), new Vector3(0.6875f, 0, 0.0625f)
            },
        };

        /// <summary>
        /// One upright panel, 1 high and 0.5 wide, lying in the x = 0 plane from z = 0 to z = -0.5,
        /// so rotating it about the Y axis swings it out from its inner edge.
        /// </summary>
        private readonly Vector3[] _sideVertices = new Vector3[4]
        {
            new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, -0.5f),
            new Vector3(0f, 0f, -0.5f)
        };

        public BrewingStandBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        /// <summary>
        /// Reports the central column as this builder's face set.
        /// </summary>
        public override Vector3[][] Vertices
        {
            get { return _centralVertices; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            // A zero mask returns false without touching the mesh, and ChunkletBuilder reacts to
            // false by clearing bit 64 of the block's data. A mask of exactly 128 returns true
            // with nothing added.
            byte facesMask = blockData.FacesMask;
            if (facesMask == 0)
            {
                return false;
            }

            if (facesMask == 128)
            {
                return true;
            }

            Vector3[][] vertices = _centralVertices;
            byte metadata = (byte) (blockData.Metadata | 16);

            for (int i = 0; i < Faces.Length; i++)
            {
                // Bit i of the mask selects Faces[i]; for example, a mask of 0b010001 draws only
                // faces 0 and 4.
                if ((facesMask & (1 << i)) == 0)
                {
                    continue;
                }

                CubeFace face = Faces[i];

                if (!onlyLight)
                {
                    BuildFace(face, block, localPos, mesh, vertices[i], metadata);
                }

                // Light for each quad is sampled at the world position shifted by the block's
                // alpha coordinates for that face, with white as the tint.
                Vector3i alphaCoords = block.GetAlphaCoords(face);

                Vector3i lightPos = (Vector3i) (worldPos + alphaCoords);
                BuildFaceLight(map, face, lightPos, mesh, Color.white, vertices[i].Length);
            }

            vertices = _bottomVertices;
            metadata = (byte) (blockData.Metadata | 8);

            // The outer loop repeats the six masked faces for each of the three slabs, so up to 18
            // quads can be added here.
            for (int i = 0; i < _bottomOffset.Length; i++)
            {
                for (int j = 0; j < Faces.Length; j++)
                {
                    if ((facesMask & (1 << j)) == 0)
                    {
                        continue;
                    }

                    CubeFace face = Faces[j];

                    if (!onlyLight)
                    {
                        // Indices are added while mesh.Vertices.Count still points at the first
                        // vertex of this quad, so AddFaceIndices must run before AddVertices. The
                        // vertices are placed at localPos plus the slab's offset.
                        var indices = mesh.GetIndices(AtlasResources.GetAtlas(block));
                        Rect rect = block.GetFace(face, CardinalDirections.North, metadata);

                        BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                        BuildUtils.AddVertices(mesh.Vertices, vertices[j], localPos + _bottomOffset[i]);
                        BuildUtils.AddFaceUV(rect, mesh.Uv);
                    }

                    Vector3i alphaCoords = block.GetAlphaCoords(face);
                    Vector3i lightPos = (Vector3i) (worldPos + alphaCoords);
                    BuildFaceLight(map, face, lightPos, mesh, Color.white, vertices[j].Length);
                }
            }


            // The clone is a scratch buffer, so rotating a panel never alters the _sideVertices
            // template.
            Vector3[] sideVertices = (Vector3[]) _sideVertices.Clone();
            metadata = (byte) (blockData.Metadata | 24);

            // Angles 0, 120 and 240 give three panels, and f counts 0 to 2 to pick Faces[f] for
            // each panel's texture rect. No mask bit is tested in this loop.
            for (int ang = 0, f = 0; ang < 360; ang += 120, f++)
            {
                if (!onlyLight)
                {
                    for (int i = 0; i < _sideVertices.Length; i++)
                    {
                        // Each vertex is reset from the template before rotating, so rotations do
                        // not build up from one panel to the next.
                        sideVertices[i] = _sideVertices[i];
                        sideVertices[i] = Quaternion.Euler(0, ang, 0) * sideVertices[i];
                    }

                    var indices = mesh.GetIndices(AtlasResources.GetAtlas(block));
                    Rect rect = block.GetFace(Faces[f], CardinalDirections.North, metadata);

                    BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                    BuildUtils.AddVertices(mesh.Vertices, sideVertices, localPos + _sideCorrection);
                    BuildUtils.AddFaceUV(rect, mesh.Uv);
                }

                // All three panels take their light from the Front face's alpha coordinates,
                // whatever their angle.
                var alphaCoords = block.GetAlphaCoords(CubeFace.Front);

                Vector3i lightPos = (Vector3i) (worldPos + alphaCoords);
                BuildFaceLight(map, CubeFace.Front, lightPos, mesh, Color.white, _sideVertices.Length);
            }

            return true;
        }
    }
}
