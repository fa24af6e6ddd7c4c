/*
 * Supplies the face quads for a cactus through Vertices, and inherits Build from BlockBuilder
 * unchanged. The four side walls are pulled in by Offset, while the top and bottom keep the full
 * block outline.
 */
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class CactusBuilder : BlockBuilder, ICactusBuilder
    {
        /// <summary>
        /// Inset of the side walls, 1/16 of a block: the front wall sits at z = 0.9375 and the left
        /// wall at x = 0.0625.
        /// </summary>
        private const float Offset = 0.0625f;

        /// <summary>
        /// Face order is Fr, Bk, R, L, T, Lw. Each inset wall still spans 0 to 1 along its own
        /// width, so the walls cross one another near the corners instead of meeting at an edge.
        /// </summary>
        private readonly Vector3[][] _vertices = new Vector3[6][]
        {
            new Vector3[4] // Fr
            {
                new Vector3(0, 0, 1f - Offset), new Vector3(0, 1f, 1f - Offset), new Vector3(1f, 1f, 1f - Offset),
                new Vector3(1f, 0, 1f - Offset)
            },
            new Vector3[4] // Bk
            {
                new Vector3(1f, 0, 0 + Offset), new Vector3(1f, 1f, 0 + Offset), new Vector3(0, 1f, 0 + Offset),
                new Vector3(0, 0, 0 + Offset)
            },
            new Vector3[4] // R
            {
                new Vector3(1f - Offset, 0, 1f), new Vector3(1f - Offset, 1, 1f), new Vector3(1f - Offset, 1f, 0),
                new Vector3(1f - Offset, 0, 0)
            },
            new Vector3[4] // L
            {
                new Vector3(0 + Offset, 0, 0), new Vector3(0 + Offset, 1f, 0), new Vector3(0 + Offset, 1f, 1f),
                new Vector3(0 + Offset, 0, 1f)
            },
            new Vector3[4] // T
            {
                new Vector3(1f, 1f, 0), new Vector3(1f, 1f, 1f), new Vector3(0, 1f, 1f), new Vector3(0, 1f, 0)
            },
            new Vector3[4] // Lw
            {
                new Vector3(0, 0, 0), new Vector3(0, 0, 1f), new Vector3(1f, 0, 1f), new Vector3(1f, 0, 0)
            }
        };

        public CactusBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices
        {
            get { return _vertices; }
        }
    }
}
