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
    /// <summary>
    /// Plants and torches: two upright quads crossing on the cell's diagonals, seen from both
    /// sides, eight vertices in all.
    /// </summary>
    public class CrossBuilder : BlockBuilder, ICrossBuilder
    {
        /// <summary>
        /// Each quad is drawn with both windings so that it shows from either side.
        /// </summary>
        private static readonly int[] CrossIndices =
        {
            2, 1, 0, 3, 2, 0,
            0, 1, 2, 0, 2, 3,
            6, 5, 4, 7, 6, 4,
            4, 5, 6, 4, 6, 7
        };

        /// <summary>
        /// The two diagonal quads, centred on the origin from -0.5 to 0.5 on every axis; they are
        /// moved to the cell's centre when added. Subclasses may change the array in place.
        /// </summary>
        private readonly Vector3[] _vertices =
        {
            new Vector3(-0.5f, -0.5f, -0.5f),
            new Vector3(-0.5f, 0.5f, -0.5f),
            new Vector3(0.5f, 0.5f, 0.5f),
            new Vector3(0.5f, -0.5f, 0.5f),
            new Vector3(-0.5f, -0.5f, 0.5f),
            new Vector3(-0.5f, 0.5f, 0.5f),
            new Vector3(0.5f, 0.5f, -0.5f),
            new Vector3(0.5f, -0.5f, -0.5f)
        };

        public CrossBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
            DefaultToolFace = CubeFace.Front;
        }

        protected new Vector3[] Vertices
        {
            get { return _vertices; }
        }

        /// <summary>
        /// The face whose texture both quads take.
        /// </summary>
        protected CubeFace DefaultToolFace { get; set; }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            if (blockData.FacesMask == (int)CubeFaceMask.Empty)
                return false;

            if (!onlyLight)
            {
                BuildUtils.AddIndices(mesh.GetIndices(AtlasResources.GetAtlas(block)), CrossIndices, mesh.Vertices.Count);
                AddVertices(localPos, mesh, blockData);
                var rect = block.GetFace(DefaultToolFace, CardinalDirections.North, blockData.Metadata);
                BuildUtils.AddFaceUV(rect, mesh.Uv);
                BuildUtils.AddFaceUV(rect, mesh.Uv);
            }

            var color = rgb == -1 ? (Color)Color.white : (Color)BlockColors.ExtractColor(rgb);
            BuildFaceLight(map, CubeFace.Top, worldPos, mesh, color, _vertices.Length, blockData.Metadata);
            return true;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var res = MeshDataFactory.Create();
            BuildUtils.AddIndices(res.GetIndices(AtlasResources.GetAtlas(block)), CrossIndices, res.Vertices.Count);
            BuildUtils.AddVertices(res.Vertices, _vertices, HalfVector);
            var rect = block.GetFace(DefaultToolFace, CardinalDirections.North, metaData);
            BuildUtils.AddFaceUV(rect, res.Uv);
            BuildUtils.AddFaceUV(rect, res.Uv);
            BuildSimpleFaceLight(CubeFace.Top, res, _vertices.Length);
            res.ReplaceMaterial(AtlasResources.GetAtlas(block).Type, AtlasResources.BlockItemsMaterial);
            return res;
        }

        /// <summary>
        /// Adds the eight vertices at the cell's centre.
        /// </summary>
        protected virtual void AddVertices(Vector3 localPos, IMeshData mesh, BlockData blockData)
        {
            BuildUtils.AddVertices(mesh.Vertices, _vertices, localPos + HalfVector);
        }
    }
}
