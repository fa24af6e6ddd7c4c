/*
 * Builds the mesh for a log block. Each visible face of a unit cube becomes a textured quad, and
 * two metadata bits can turn that quad by 90 degrees; every visible face also gets light data.
 * Build walks the face mask and, unless only light is wanted, calls BuildFace, which appends
 * indices, then vertices moved into the block cell, then UVs. The base builder's light step always
 * follows. The quad table is exposed through the Vertices property.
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
    public class LogBuilder : BlockBuilder, ILogBuilder
    {
        /// <summary>
        /// Moves the origin-centred quads of _vertices into the cell localPos..localPos+1; e.g.
        /// corner (-0.5,-0.5,0.5) at localPos (2,0,3) lands at (2,0,4).
        /// </summary>
        private readonly Vector3 _correction = new Vector3(0.5f, 0.5f, 0.5f);
        /// <summary>
        /// One four-corner quad per face index, all centred on the origin: index 0 lies on z =
        /// +0.5, 1 on z = -0.5, 2 on x = +0.5, 3 on x = -0.5, 4 on y = +0.5 and 5 on y = -0.5.
        /// </summary>
        private readonly Vector3[][] _vertices = new Vector3[][]
        {
            new Vector3[4]{
                new Vector3(-0.5f, -0.5f, 0.5f),
                new Vector3(-0.5f, 0.5f, 0.5f),
                new Vector3(0.5f, 0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, 0.5f)
            },
            new Vector3[4]{
                new Vector3(0.5f, -0.5f, -0.5f),
                new Vector3(0.5f, 0.5f, -0.5f),
                new Vector3(-0.5f, 0.5f, -0.5f),
                new Vector3(-0.5f, -0.5f, -0.5f)
            },
            new Vector3[4]{
                new Vector3(0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, 0.5f, 0.5f),
                new Vector3(0.5f, 0.5f, -0.5f),
                new Vector3(0.5f, -0.5f, -0.5f)
            },
            new Vector3[4]{
                new Vector3(-0.5f, -0.5f, -0.5f),
                new Vector3(-0.5f, 0.5f, -0.5f),
                new Vector3(-0.5f, 0.5f, 0.5f),
                new Vector3(-0.5f, -0.5f, 0.5f)
            },
            new Vector3[4]{
                new Vector3(0.5f, 0.5f, -0.5f),
                new Vector3(0.5f, 0.5f, 0.5f),
                new Vector3(-0.5f, 0.5f, 0.5f),
                new Vector3(-0.5f, 0.5f, -0.5f)
            },
            new Vector3[4]{
                new Vector3(-0.5f, -0.5f, -0.5f),
                new Vector3(-0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, -0.5f)
            }
        };

        public LogBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources, lightCalcService, sunLightService,
            meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices
        {
            get { return _vertices; }
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            // Throws InvalidCastException if the block is not a LogBlock, because BuildFace takes
            // a LogBlock for its atlas and face bounds.
            var cubeBlock = (LogBlock)block;

            var facesMask = blockData.FacesMask;
            // Tint handed to the light step for every face; the geometry added here carries no
            // colour.
            var color32 = BlockColors.ExtractColor(rgb);

            // An empty mask reports that nothing was built, while an undefined mask reports
            // success without adding geometry or light.
            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                // Bit n of the mask selects Faces[n], so a mask of 0b010001 builds faces 0 and 4.
                if ((facesMask & (1 << faceIndex)) != 0)
                {
                    var face = Faces[faceIndex];

                    if (!onlyLight)
                    {
                        BuildFace(face, cubeBlock, localPos, mesh, blockData.Metadata);
                    }

                    // Light is sampled at the neighbouring cell the face looks into, and is added
                    // even when onlyLight skips geometry, so a light-only rebuild covers the same
                    // faces.
                    var neighborPosition = worldPos + block.GetAlphaCoords(face);
                    BuildFaceLight(map, face, neighborPosition, mesh, color32, Vertices[faceIndex].Length, 0);
                }
            }

            return true;
        }

        private void BuildFace(CubeFace face, LogBlock cube, Vector3 position, IMeshData mesh, byte metaData)
        {
            var faceIndex = mesh.GetIndices(AtlasResources.GetAtlas(cube));

            var faceBounds = cube.GetFace(face, CardinalDirections.None, metaData);

            var rotX = 0;
            var rotY = 0;
            var rotZ = 0;
            // Bits 0x0C pick the rotation: 0x08 turns Left and Right faces 90 degrees about X,
            // 0x04 turns Top/Bottom about Y and Front/Back about Z, and 0x00 or 0x0C leave every
            // face unrotated.
            if ((metaData & 0x0C) == 0x08)
            {
                if (face == CubeFace.Left || face == CubeFace.Right)
                    rotX = 90;
            }
            else if ((metaData & 0x0C) == 0x04)
            {
                if (face == CubeFace.Top || face == CubeFace.Bottom)
                    rotY = 90;
                else if (face == CubeFace.Front || face == CubeFace.Back)
                    rotZ = 90;
            }

            // The index base is the vertex count before this face's four vertices are appended, so
            // this call must come before AddVertices.
            BuildUtils.AddFaceIndices(mesh.Vertices.Count, faceIndex);

            var vertices = new Vector3[4];

            for (var i = 0; i < vertices.Length; i++)
            {
                // The quad is picked by the face's enum value. A 90-degree turn about the axis
                // normal to an origin-centred square maps the square onto itself with each corner
                // moved one place, so the UVs added in fixed order appear turned.
                var v = Vertices[(int)face][i];
                var rot = Quaternion.Euler(rotX, rotY, rotZ);
                vertices[i] = rot * v;
            }
            BuildUtils.AddVertices(mesh.Vertices, vertices, position + _correction);
            BuildUtils.AddFaceUV(faceBounds, mesh.Uv);
        }
    }
}
