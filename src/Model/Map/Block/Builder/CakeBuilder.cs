/*
 * Builds a cake half a block tall, with its top face at y = 0.5 and side walls inset by 1/16.
 * Metadata 0 goes through the inherited Build with the static _vertices. Any other value moves the
 * left edge inward by 0.125 per step, and the six quads for that width are rebuilt on each call.
 * Faces are drawn only where the face mask allows. Light for each quad uses the colour unpacked
 * from rgb and, when fancy graphics are on, a per-block cache.
 */
using System.Collections.Generic;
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
    public class CakeBuilder : BlockBuilder, ICakeBuilder
    {
        /// <summary>
        /// Inset of the walls, 1/16 of a block; it is also the starting point of the moving left
        /// edge.
        /// </summary>
        private const float DefaultOffset = 0.0625f;
        /// <summary>
        /// Width removed per metadata step.
        /// </summary>
        private const float PieceSize = 0.125f;

        /// <summary>
        /// Full cake: right and left walls at x = 0.9375 and 0.0625 and top at 0.5, while the front
        /// and back walls still span the whole 0 to 1 width.
        /// </summary>
        private Vector3[][] _vertices = new Vector3[6][]
        {
            new Vector3[4] // Fr
            {
                new Vector3(0, 0, 1f - DefaultOffset), new Vector3(0, 1f, 1f - DefaultOffset),
                new Vector3(1f, 1f, 1f - DefaultOffset), new Vector3(1f, 0, 1f - DefaultOffset)
            },
            new Vector3[4] // Bk
            {
                new Vector3(0, 0, 0 + DefaultOffset), new Vector3(0, 1f, 0 + DefaultOffset),
                new Vector3(1f, 1f, 0 + DefaultOffset), new Vector3(1f, 0, 0 + DefaultOffset)
            },
            new Vector3[4] // R
            {
                new Vector3(1f - DefaultOffset, 0, 1f), new Vector3(1f - DefaultOffset, 1, 1f),
                new Vector3(1f - DefaultOffset, 1f, 0), new Vector3(1f - DefaultOffset, 0, 0)
            },
            new Vector3[4] // L
            {
                new Vector3(0 + DefaultOffset, 0, 0), new Vector3(0 + DefaultOffset, 1f, 0),
                new Vector3(0 + DefaultOffset, 1f, 1f), new Vector3(0 + DefaultOffset, 0, 1f)
            },
            new Vector3[4] // T
            {
                new Vector3(0, 0.5f, 0), new Vector3(0, 0.5f, 1f), new Vector3(1f, 0.5f, 1f), new Vector3(1f, 0.5f, 0)
            },
            new Vector3[4] // Lw
            {
                new Vector3(0, 0, 0), new Vector3(0, 0, 1f), new Vector3(1f, 0, 1f), new Vector3(1f, 0, 0f)
            }
        };

        public CakeBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices
        {
            get { return _vertices; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            // Metadata 0 uses the base path with the static vertices and passes -1 instead of the
            // caller's rgb.
            if (blockData.Metadata == 0)
            {
                return base.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block, -1);
            }
                
            // Left edge of the remaining cake. For metadata 3 this is 3 × 0.125 + 0.0625 = 0.4375,
            // so the cake spans x 0.4375 to 0.9375.
            float offset = (blockData.Metadata * PieceSize) + DefaultOffset;
            var color = BlockColors.ExtractColor(rgb);
                
            // Rebuilt per call because every face except the right wall depends on offset. The
            // left wall moves to x = offset, and the front, back, top and bottom start there.
            Vector3[][] vertices = new Vector3[6][]
            {
                new Vector3[4] // Fr
                {
                    new Vector3(offset, 0, 1f - DefaultOffset), new Vector3(offset, 1f, 1f - DefaultOffset),
                    new Vector3(1f, 1f, 1f - DefaultOffset), new Vector3(1f, 0, 1f - DefaultOffset)
                },
                new Vector3[4] // Bk
                {
                    new Vector3(offset, 0, 0 + DefaultOffset), new Vector3(offset, 1f, 0 + DefaultOffset),
                    new Vector3(1f, 1f, 0 + DefaultOffset), new Vector3(1f, 0, 0 + DefaultOffset)
                },
                new Vector3[4] // R
                {
                    new Vector3(1f - DefaultOffset, 0, 1f), new Vector3(1f - DefaultOffset, 1, 1f),
                    new Vector3(1f - DefaultOffset, 1f, 0), new Vector3(1f - DefaultOffset, 0, 0)
                },
                new Vector3[4] // L
                {
                    new Vector3(offset, 0, 0), new Vector3(offset, 1f, 0), new Vector3(offset, 1f, 1f),
                    new Vector3(offset, 0, 1f)
                },
                new Vector3[4] // T
                {
                    new Vector3(offset, 0.5f, 0), new Vector3(offset, 0.5f, 1f), new Vector3(1f, 0.5f, 1f),
                    new Vector3(1f, 0.5f, 0)
                },
                new Vector3[4] // Lw
                {
                    new Vector3(offset, 0, 0), new Vector3(offset, 0, 1f), new Vector3(1f, 0, 1f), new Vector3(1f, 0, 0f)
                }
            };

            // The mask checks run after the arrays are built: 0 returns false, and 128 returns
            // true with no geometry.
            byte facesMask = blockData.FacesMask;
            if (facesMask == 0)
            {
                return false;
            }

            if (facesMask == 128)
            {
                return true;
            }
                
            // The cache exists only with fancy graphics; otherwise null is passed. A new one is
            // made on each call, so it is shared only by this block's faces.
            Dictionary<Vector3i, Vector2> cache = null;
            if (Options.FancyGraphics == true)
            {
                cache = new Dictionary<Vector3i, Vector2>();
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
                    BuildFace(face, block, localPos, mesh, vertices[i], blockData.Metadata);
                }

                // Light here uses the overload that takes the block, the world position, the
                // cache, onlyLight and the tint, not a precomputed alpha position as in the
                // brewing stand and cauldron.
                BuildFaceLight(map, block, face, worldPos, mesh, vertices[i].Length,
                    cache, onlyLight, color, 0);
            }

            return true;
        }
    }
}
