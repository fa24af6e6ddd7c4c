/*
 * Builds a hay bale as a unit cube whose face textures are turned according to its metadata. Build
 * adds each face set in the face mask through BuildFace unless only light is wanted, and always
 * adds light sampled at the GetAlphaCoords neighbour. Corners are defined centred on the origin,
 * rotated, then shifted by _correction into the 0 to 1 cell.
 */
using System.Collections.Generic;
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
	public class HayBaleBlockBuilder : BlockBuilder, IHayBaleBlockBuilder, IBlockBuilder
	{
		private readonly Vector3 _correction = new Vector3(0.5f, 0.5f, 0.5f);

		/// <summary>
		/// Quads in CubeFace order, indexed by (int)face.
		/// </summary>
		private readonly Vector3[][] _vertices = new Vector3[6][]
		{
			new Vector3[4]
			{
				new Vector3(-0.5f, -0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f, 0.5f),
				new Vector3(0.5f, 0.5f, 0.5f),
				new Vector3(0.5f, -0.5f, 0.5f)
			},
			new Vector3[4]
			{
				new Vector3(0.5f, -0.5f, -0.5f),
				new Vector3(0.5f, 0.5f, -0.5f),
				new Vector3(-0.5f, 0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f, -0.5f)
			},
			new Vector3[4]
			{
				new Vector3(0.5f, -0.5f, 0.5f),
				new Vector3(0.5f, 0.5f, 0.5f),
				new Vector3(0.5f, 0.5f, -0.5f),
				new Vector3(0.5f, -0.5f, -0.5f)
			},
			new Vector3[4]
			{
				new Vector3(-0.5f, -0.5f, -0.5f),
				new Vector3(-0.5f, 0.5f, -0.5f),
				new Vector3(-0.5f, 0.5f, 0.5f),
				new Vector3(-0.5f, -0.5f, 0.5f)
			},
			new Vector3[4]
			{
				new Vector3(0.5f, 0.5f, -0.5f),
				new Vector3(0.5f, 0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f, -0.5f)
			},
			new Vector3[4]
			{
				new Vector3(-0.5f, -0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f, 0.5f),
				new Vector3(0.5f, -0.5f, 0.5f),
				new Vector3(0.5f, -0.5f, -0.5f)
			}
		};

		public override Vector3[][] Vertices
		{
			get
			{
				return _vertices;
			}
		}

		public HayBaleBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
			: base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
		{
		}

		public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
		{
			byte facesMask = blockData.FacesMask;
			// An empty mask returns false; a mask of exactly 128 returns true with nothing added.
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
				if ((facesMask & (1 << i)) != 0)
				{
					CubeFace cubeFace = Faces[i];
					if (!onlyLight)
					{
						// The cast happens only when geometry is built, so light-only passes
						// accept any block.
						BuildFace(cubeFace, (HayBaleBlock)block, localPos, mesh, blockData.Metadata);
					}
					Vector3i worldPos2 = worldPos + block.GetAlphaCoords(cubeFace);
					BuildFaceLight(map, cubeFace, worldPos2, mesh, Color.white, Vertices[i].Length);
				}
			}
			return true;
		}

		private void BuildFace(CubeFace face, HayBaleBlock cube, Vector3 position, IMeshData mesh, byte metaData)
		{
			List<int> indices = mesh.GetIndices(base.AtlasResources.GetAtlas(cube));
			Rect face2 = cube.GetFace(face, CardinalDirections.None, metaData);
			int y = 0;
			int x = 0;
			int z = 0;
			// Metadata 2 turns the left and right textures, and metadata 1 turns top, bottom,
			// front and back; any other value leaves all faces unturned. Euler(y, x, z) makes y
			// turn about X and x about Y, so each turn is about the face's own normal and the face
			// keeps its plane.
			if (metaData == 2)
			{
				if (face == CubeFace.Left || face == CubeFace.Right)
				{
					y = 90;
				}
			}
			else if (metaData == 1)
			{
				if (face == CubeFace.Top || face == CubeFace.Bottom)
				{
					x = 90;
				}
				else if (face == CubeFace.Front || face == CubeFace.Back)
				{
					z = 90;
				}
			}
			// Indices must be added before the corners so they reference this face's vertices.
			BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
			Vector3[] array = new Vector3[4];
			for (int i = 0; i < array.Length; i++)
			{
				Vector3 vector = Vertices[(int)face][i];
				array[i] = Quaternion.Euler(y, x, z) * vector;
			}
			// For example, corner (0.5, -0.5, 0.5) ends at position + (1, 0, 1).
			BuildUtils.AddVertices(mesh.Vertices, array, position + _correction);
			BuildUtils.AddFaceUV(face2, mesh.Uv);
		}
	}
}
