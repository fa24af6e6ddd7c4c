/*
 * Builds a cauldron in two passes: first the outer shell from the inherited Vertices, gated by the
 * face mask, then an inner set of quads. The inner set is four walls, a full-size quad at y = 0.25
 * and a liquid surface. The inner quads are added on every successful build regardless of the
 * mask, and their light is taken from the top face's alpha position. The surface is raised by the
 * metadata level and lit with the colour unpacked from rgb, which ChunkletBuilder fills from the
 * chunklet's cauldron info.
 */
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
    public class CauldronBuilder : BlockBuilder, ICauldronBuilder
    {
        /// <summary>
        /// Inner quads in Faces order. The four walls sit 0.125 in from each side, with vertex
        /// order reversed compared with an outer wall on the same side, so they face into the bowl.
        /// The T entry is the surface at y = 0.375 before lifting, and the Lw entry lies at y =
        /// 0.25.
        /// </summary>
        private readonly Vector3[][] _internalSidesVertices = new Vector3[6][]
        {
            new Vector3[4] // Fr
            {
                new Vector3(1f, 0, 0.875f), new Vector3(1f, 1f, 0.875f),
                new Vector3(0, 1f, 0.875f), new Vector3(0, 0, 0.875f)
            },
            new Vector3[4] // Bk
            {
                new Vector3(0, 0, 0.125f), new Vector3(0, 1f, 0.125f),
                new Vector3(1f, 1f, 0.125f), new Vector3(1f, 0, 0.125f)
            },
            new Vector3[4] // R
            {
                new Vector3(0.875f, 0, 0), new Vector3(0.875f, 1, 0),
                new Vector3(0.875f, 1f, 1), new Vector3(0.875f, 0, 1)
            },
            new Vector3[4] // L
            {
                new Vector3(0.125f, 0, 1f), new Vector3(0.125f, 1f, 1f),
                new Vector3(0.125f, 1f, 0), new Vector3(0.125f, 0, 0)
            },
            new Vector3[4] // T
            {
                new Vector3(0.875f, 0.375f, 0.125f), new Vector3(0.875f, 0.375f, 0.875f),
                new Vector3(0.125f, 0.375f, 0.875f), new Vector3(0.125f, 0.375f, 0.125f)
            },
            new Vector3[4] // Lw
            {
                new Vector3(0, 0.25f, 0), new Vector3(0, 0.25f, 1f),
                new Vector3(1f, 0.25f, 1f), new Vector3(1f, 0.25f, 0)
            }
        };

        public CauldronBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options) 
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            // The cast throws if the block passed in is not a CauldronBlock, so this builder must
            // only be paired with one.
            var cauldronBlock = (CauldronBlock) block;
            byte facesMask = blockData.FacesMask;
            // Mask 0 returns false and 128 returns true, and both also skip the inner quads.
            if (facesMask == 0)
            {
                return false;
            }

            if (facesMask == 128)
            {
                return true;
            }

            for (int i = 0; i < Faces.Length; i++)
            {
                if ((facesMask & (1 << i)) == 0)
                {
                    continue;
                }

                CubeFace face = Faces[i];

                if (!onlyLight)
                {
                    // Vertices is not overridden here, so the outer shell uses whatever geometry
                    // BlockBuilder provides.
                    BuildFace(face, block, localPos, mesh, Vertices[i], blockData.Metadata);
                }

                var alphaCoords = cauldronBlock.GetAlphaCoords(face);

                var i0 = (Vector3i) (worldPos + alphaCoords);
                BuildFaceLight(map, face, i0, mesh, Color.white, Vertices[i].Length);
            }

            // Inner geometry is added after the shell, with the raw metadata as the fill level and
            // rgb as the surface tint.
            InternalSidesBuild(localPos, worldPos, map, mesh, onlyLight, blockData.Metadata, cauldronBlock, rgb);

            return true;
        }

        private void InternalSidesBuild(Vector3 localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            byte metadata, Block block, int rgb = -1)

        {
            // rgb is unpacked once, and only the surface quad uses it.
            var color = BlockColors.ExtractColor(rgb);

            for (int i = 0; i < Faces.Length; i++)
            {
                Vector3 offset = Vector3.zero;
                // A cloned scratch array keeps the offset from changing the template.
                Vector3[] vertices = (Vector3[]) _internalSidesVertices[i].Clone();
                CubeFace face = Faces[i];

                if (!onlyLight)
                {
                    if (face == CubeFace.Top)
                    {
                        // if metadata = 0 cauldron is empty
                        if (metadata == 0)
                        {
                            // Skips the surface geometry and its light; the light section below
                            // skips it too when only light is rebuilt.
                            continue;
                        }

                        // Each metadata step lifts the surface by 0.1875: level 1 puts it at 0.375
                        // + 0.1875 = 0.5625, and level 3 at 0.9375.
                        offset = new Vector3(0, metadata * 0.1875f, 0);
                    }

                    for (int j = 0; j < _internalSidesVertices[i].Length; j++)
                    {
                        vertices[j] = _internalSidesVertices[i][j] + offset;
                    }

                    var indices = mesh.GetIndices(AtlasResources.GetAtlas(block));
                    // Every inner quad uses the same texture lookup, with no direction and
                    // metadata 0.
                    Rect rect = block.GetFace(face, CardinalDirections.None, 0);

                    BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                    BuildUtils.AddVertices(mesh.Vertices, vertices, localPos);
                    BuildUtils.AddFaceUV(rect, mesh.Uv);

                }
                

                // Light for all inner quads is sampled at the top face's alpha position.
                var alphaCoords = block.GetAlphaCoords(CubeFace.Top);
                var i0 = (Vector3i) (worldPos + alphaCoords);
                
                if (face == CubeFace.Top)
                {
                    if (metadata == 0)
                    {
                        continue;
                    }

                    // Only the surface is tinted; the walls and the lower quad use white.
                    BuildFaceLight(map, CubeFace.Top, i0, mesh, color, vertices.Length);
                    continue;
                }
                
                BuildFaceLight(map, CubeFace.Top, i0, mesh, Color.white, vertices.Length);
            }
        }
    }
}
