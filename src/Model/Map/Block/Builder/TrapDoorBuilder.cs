/*
 * Builds a trap door as a thin box whose six faces come from a local vertex table. Each face is
 * rotated by bits of the block data and moved into the cell. The faces mask in BlockData selects
 * which faces are drawn. Light is added per drawn face, sampled beside the face the door shows
 * after transformation. The tool preview is lifted half a unit.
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
    public class TrapDoorBuilder : BlockBuilder, ITrapDoorBuilder
    {
        /// <summary>
        /// Moves the vertex table, which is centred on the origin, into the cell at the given local
        /// position.
        /// </summary>
        private readonly Vector3 _correction = new Vector3(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// One quad per CubeFace value, indexed by that value. The slab lies between Y 0.3125 and
        /// 0.5, so before rotation it is 0.1875 thick at the top of the cell.
        /// </summary>
        private readonly Vector3[][] _vertices =
        {
            new[]
            {
                new Vector3(0.5f, 0.5f, 0.5f),
                new Vector3(0.5f, 0.3125f, 0.5f),
                new Vector3(-0.5f, 0.3125f, 0.5f),
                new Vector3(-0.5f, 0.5f, 0.5f)
            },

            new[]
            {
                new Vector3(-0.5f, 0.5f, -0.5f),
                new Vector3(-0.5f, 0.3125f, -0.5f),
                new Vector3(0.5f, 0.3125f, -0.5f),
                new Vector3(0.5f, 0.5f, -0.5f)
            },

            new[]
            {
                new Vector3(0.5f, 0.5f, -0.5f),
                new Vector3(0.5f, 0.3125f, -0.5f),
                new Vector3(0.5f, 0.3125f, 0.5f),
                new Vector3(0.5f, 0.5f, 0.5f)
            },

            new[]
            {
                new Vector3(-0.5f, 0.5f, 0.5f),
                new Vector3(-0.5f, 0.3125f, 0.5f),
                new Vector3(-0.5f, 0.3125f, -0.5f),
                new Vector3(-0.5f, 0.5f, -0.5f)
            },

            new[]
            {
                new Vector3(-0.5f, 0.5f, -0.5f),
                new Vector3(0.5f, 0.5f, -0.5f),
                new Vector3(0.5f, 0.5f, 0.5f),
                new Vector3(-0.5f, 0.5f, 0.5f)
            },

            new[]
            {
                new Vector3(0.5f, 0.3125f, -0.5f),
                new Vector3(-0.5f, 0.3125f, -0.5f),
                new Vector3(-0.5f, 0.3125f, 0.5f),
                new Vector3(0.5f, 0.3125f, 0.5f)
            }
        };

        public TrapDoorBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources,
            lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices => _vertices;

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            var trap = (TrapDoorBlock) block;
            var offset = block.GetOffset(blockData.Data);
            // Bit i of the mask stands for Faces[i]. A mask of 0 means nothing to draw and returns
            // false, while 128 returns true with no geometry.
            var metadata = blockData.FacesMask;
            if (metadata == 0)
            {
                return false;
            }

            if (metadata == 128)
            {
                return true;
            }

            for (var i = 0; i < Faces.Length; i++)
            {
                if ((metadata & (1 << i)) == 0)
                {
                    continue;
                }

                var faceVisibility = Faces[i];
                if (!onlyLight)
                {
                    BuildFace(faceVisibility, trap, localPos, mesh, blockData.Data, offset);
                }

                // Light is sampled next to the face the door shows once its data is applied, not
                // next to the unrotated face.
                var transformFace = trap.GetTransformFace((CubeFace) i, blockData);
                var gamePosition = worldPos +
                                   trap.GetAlphaCoords(transformFace, blockData.Data);
                BuildFaceLight(map, faceVisibility, gamePosition,
                    mesh, Color.white, Vertices[i].Length, 0x00);
            }

            return true;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var mesh = base.BuildTool(block, metaData);
            // Lifts the preview mesh by half a unit on Y.
            mesh.Translate(Vector3.up / 2);
            return mesh;
        }

        private void BuildFace(CubeFace face, TrapDoorBlock cube, Vector3 position, IMeshData mesh, byte data,
            Vector3 offset = new Vector3())
        {
            var mainIndices = mesh.GetIndices(AtlasResources.GetAtlas(cube));
            var textureRect = cube.GetFace(face, CardinalDirections.None, data);

            // Bit 0x04 tips the door 90 degrees about X, and the low two bits give a yaw of 270
            // plus 90 per step. For example, data 0x05 gives 90 and 360 degrees.
            var xRot = (data & 0x04) == 0x04 ? 90 : 0;
            var yRot = 270 + 90 * (data & 0x03);

            BuildUtils.AddFaceIndices(mesh.Vertices.Count, mainIndices);
            var vertices = new Vector3[4];
            for (var i = 0; i < vertices.Length; i++)
            {
                var vertex = Vertices[(int) face][i];
                // The block offset is added after rotation, so it does not turn with the door.
                vertices[i] = Quaternion.Euler(xRot, yRot, 0) * vertex + offset;
            }

            BuildUtils.AddVertices(mesh.Vertices, vertices, position + _correction);
            BuildUtils.AddFaceUV(textureRect, mesh.Uv);
        }
    }
}
