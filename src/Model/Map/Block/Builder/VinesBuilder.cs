/*
 * Draws vines as flat quads set one sixteenth inside the faces of the cell, one per bit set in the
 * faces mask, and adds each quad's light. Vertex positions for drawing come from the block's own
 * Vertices. The local table in this builder gives the vertex counts for light and the quad used in
 * the tool preview.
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
    public class VinesBuilder : BlockBuilder, IVinesBuilder
    {
        /// <summary>
        /// Six quads in cell coordinates 0 to 1, each parallel to a cube face and 0.0625 in from
        /// it. Because they already use cell coordinates, they need no centring offset.
        /// </summary>
        private readonly Vector3[][] _vertices =
        {
            new[]
            {
                new Vector3(0, 0, 0.9375f),
                new Vector3(0, 1, 0.9375f),
                new Vector3(1, 1, 0.9375f),
                new Vector3(1, 0, 0.9375f),
            },
            new[]
            {
                new Vector3(1, 0, 0.0625f),
                new Vector3(1, 1, 0.0625f),
                new Vector3(0, 1, 0.0625f),
                new Vector3(0, 0, 0.0625f),
            },
            new[]
            {
                new Vector3(0.9375f, 0, 1),
                new Vector3(0.9375f, 1, 1),
                new Vector3(0.9375f, 1, 0),
                new Vector3(0.9375f, 0, 0),
            },
            new[]
            {
                new Vector3(0.0625f, 0, 0),
                new Vector3(0.0625f, 1, 0),
                new Vector3(0.0625f, 1, 1),
                new Vector3(0.0625f, 0, 1),
            },
            new[]
            {
                new Vector3(1, 0.9375f, 0),
                new Vector3(1, 0.9375f, 1),
                new Vector3(0, 0.9375f, 1),
                new Vector3(0, 0.9375f, 0),
            },
            new[]
            {
                new Vector3(0, 0.0625f, 0),
                new Vector3(0, 0.0625f, 1),
                new Vector3(1, 0.0625f, 1),
                new Vector3(1, 0.0625f, 0),
            }
        };

        public VinesBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources,
            lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override Vector3[][] Vertices => _vertices;

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            var blockVertices = block.Vertices;
            // A mask of 0 returns false with nothing built, while 128 returns true with no quads.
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

                var faceVisibility = (CubeFace) Faces[i];
                if (!onlyLight)
                {
                    // Passes the block's vertex set for face i, together with the block metadata,
                    // to the shared face builder.
                    BuildFace(faceVisibility, block, localPos, mesh, blockVertices[i], blockData.Metadata);
                }

                var gamePosition = worldPos + block.GetAlphaCoords(faceVisibility);
                BuildFaceLight(map, faceVisibility, gamePosition, mesh, Color.white, Vertices[i].Length);
            }

            return true;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            // The preview starts from an empty mesh, which is returned unchanged when the block
            // has no front texture for this metadata.
            var previewMesh = MeshDataFactory.Create(0);

            if (block.GetFace(CubeFace.Front, CardinalDirections.North, metaData)
                .Equals(Rect.zero))
            {
                return previewMesh;
            }

            // A single quad with simple light forms the preview. Its material is then swapped from
            // the block's atlas material to the item material.
            BuildFace(CubeFace.Front, block, Vector3.zero, previewMesh, _vertices[2], metaData);
            BuildSimpleFaceLight(CubeFace.Front, previewMesh, 4);

            previewMesh.ReplaceMaterial(
                AtlasResources.GetAtlas(block).Type,
                AtlasResources.BlockItemsMaterial);

            return previewMesh;
        }
    }
}
