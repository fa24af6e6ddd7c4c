/*
 * Builds the mesh for a stem-type block. When the block reports a state other than -1, it adds one
 * extra upright quad, turned about Y by a quarter turn per state step, and then lets the inherited
 * cross builder draw its usual quads. With state -1 only the cross is drawn. The extra quad uses
 * the top-face texture and is lit as a front face.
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
    public class StemBuilder : CrossBuilder, IStemBuilder
    {
        /// <summary>
        /// Shifts the side quad, whose corners are centred on X and Z, into the middle of the block
        /// cell at localPos.
        /// </summary>
        private readonly Vector3 _correction = new Vector3(0.5f, 0f, 0.5f);

        /// <summary>
        /// One quad one unit wide and one unit tall in the XY plane, spanning X from -0.5 to 0.5
        /// and Y from 0 to 1 before rotation.
        /// </summary>
        private readonly Vector3[] _sideVertices = new[]
        {
            new Vector3(-0.5f, 0, 0),
            new Vector3(-0.5f, 1f, 0),
            new Vector3(+0.5f, 1f, 0),
            new Vector3(+0.5f, 0, 0)
        };

        public StemBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            var stemBlock = (StemBlock) block;
            var state = stemBlock.GetState(map, worldPos.X, worldPos.Y, worldPos.Z);
            if (state == -1)
            {
                // State -1 draws only the cross, and the shared vertices are left untouched.
                return base.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block);
            }

            // The inherited Vertices array is shared, so its Y range is lifted from -0.5..0.5 to
            // 0..1 here and put back before the base builder's quads are drawn.
            for (var i = 0; i < Vertices.Length; i++)
            {
                if (MathU.Approximately(Vertices[i].y, 0.5f))
                {
                    Vertices[i] = new Vector3(Vertices[i].x, 1f, Vertices[i].z);
                }
                else if (MathU.Approximately(Vertices[i].y, -0.5f))
                {
                    Vertices[i] = new Vector3(Vertices[i].x, 0f, Vertices[i].z);
                }
            }

            // Each state step turns the quad by -90 degrees about Y. For example, state 1 carries
            // (-0.5,0,0) to (0,0,-0.5), so the quad spans Z instead of X.
            var rotation = Quaternion.Euler(0f, state * -90f, 0f);
            // Rotates a copy so the field keeps its unrotated corners for the next block.
            var sideVertices = (Vector3[])_sideVertices.Clone();

            if (!onlyLight)
            {
                for (var i = 0; i < _sideVertices.Length; i++)
                {
                    sideVertices[i] = rotation * sideVertices[i];
                }

                var mainIndices = mesh.GetIndices(AtlasResources.GetAtlas(block));
                var textureRect = block.GetFace(CubeFace.Top);
                BuildUtils.AddFaceIndices(mesh.Vertices.Count, mainIndices);
                BuildUtils.AddVertices(mesh.Vertices, sideVertices, localPos + _correction);
                BuildUtils.AddFaceUV(textureRect, mesh.Uv);
            }

            // Light for the side quad is added for its four vertices even in light-only passes,
            // where no geometry is added.
            var gamePosition = worldPos + block.GetAlphaCoords(CubeFace.Front);
            BuildFaceLight(map, CubeFace.Front, gamePosition, mesh, Color.white, _sideVertices.Length);

            for (var i = 0; i < Vertices.Length; i++)
            {
                if (MathU.Approximately(Vertices[i].y, 1f))
                {
                    Vertices[i] = new Vector3(Vertices[i].x, 0.5f, Vertices[i].z);
                }
                else if (MathU.Approximately(Vertices[i].y, 0))
                {
                    Vertices[i] = new Vector3(Vertices[i].x, -0.5f, Vertices[i].z);
                }
            }

            return base.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block);
        }
    }
}
