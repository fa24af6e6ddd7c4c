/*
 * Draws four upright quads inset at 0.25 and 0.75 along each horizontal axis, so they cross in a
 * hash pattern. Build ignores the face mask, always adds all four quads with light sampled at each
 * face's GetAlphaCoords neighbour, and always reports success.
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
	public class GridBuilder : BlockBuilder, IGridBuilder, IBlockBuilder
	{
		/// <summary>
		/// Only the four sides, with no top or bottom; the order matches _vertices and
		/// _baseFaceLight.
		/// </summary>
		private readonly CubeFace[] _faces = new CubeFace[4]
		{
			CubeFace.Front,
			CubeFace.Back,
			CubeFace.Right,
			CubeFace.Left
		};

		/// <summary>
		/// Each quad spans 0.05 to 0.95 across the cell and rises from 0 to 0.95.
		/// </summary>
		private readonly Vector3[][] _vertices = new Vector3[4][]
		{
			new Vector3[4]
			{
				new Vector3(0.05f, 0f, 0.75f),
				new Vector3(0.05f, 0.95f, 0.75f),
				new Vector3(0.95f, 0.95f, 0.75f),
				new Vector3(0.95f, 0f, 0.75f)
			},
			new Vector3[4]
			{
				new Vector3(0.95f, 0f, 0.25f),
				new Vector3(0.95f, 0.95f, 0.25f),
				new Vector3(0.05f, 0.95f, 0.25f),
				new Vector3(0.05f, 0f, 0.25f)
			},
			new Vector3[4]
			{
				new Vector3(0.75f, 0f, 0.95f),
				new Vector3(0.75f, 0.95f, 0.95f),
				new Vector3(0.75f, 0.95f, 0.05f),
				new Vector3(0.75f, 0f, 0.05f)
			},
			new Vector3[4]
			{
				new Vector3(0.25f, 0f, 0.05f),
				new Vector3(0.25f, 0.95f, 0.05f),
				new Vector3(0.25f, 0.95f, 0.95f),
				new Vector3(0.25f, 0f, 0.95f)
			}
		};

		/// <summary>
		/// Front and back get 0.8, right and left get 0.5, with one value per entry of _faces.
		/// </summary>
		private readonly float[] _baseFaceLight = new float[4] { 0.8f, 0.8f, 0.5f, 0.5f };

		protected override float[] BaseFaceLight
		{
			get
			{
				return _baseFaceLight;
			}
		}

		public GridBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
			: base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
		{
		}

		public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
		{
			for (int i = 0; i < _faces.Length; i++)
			{
				CubeFace cubeFace = _faces[i];
				if (!onlyLight)
				{
					BuildFace(cubeFace, block, localPos, mesh, _vertices[i], blockData.Metadata);
				}
				Vector3i worldPos2 = worldPos + block.GetAlphaCoords(cubeFace);
				BuildFaceLight(map, cubeFace, worldPos2, mesh, Color.white, _vertices[i].Length);
			}
			return true;
		}
	}
}
