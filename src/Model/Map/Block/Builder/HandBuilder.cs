/*
 * Builds the hand mesh: a 0.5 by 2 by 0.5 box centred on the origin, tilted by a fixed rotation
 * and textured with the skin chosen in the options. BuildTool first fills the static face rects
 * through SetFace and points the hand atlas material at the skin texture. It then appends six
 * faces through BuildFace, and finally one colour set per face in the same order. The face rects
 * are static, so every instance shares them and each BuildTool call rewrites them.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Options;
using Planet.Service.Skin;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
	public class HandBuilder : IHandBuilder
	{
		private readonly IOptions _options;

		private readonly IMeshDataFactory _meshDataFactory;

		private readonly ISkinService _skinService;

		private readonly IAtlasResources _atlasResources;

		/// <summary>
		/// One column and row cell pair per CubeFace value, read at value * 2 and value * 2 + 1.
		/// </summary>
		private static readonly byte[] TexCoords = new byte[12]
		{
			13, 5, 10, 5, 11, 5, 12, 5, 11, 4,
			12, 4
		};

		/// <summary>
		/// Static and rewritten by SetFace on each BuildTool call, so GetFace returns empty rects
		/// until SetFace has run.
		/// </summary>
		private static Rect _forward = new Rect(0f, 0f, 0f, 0f);

		private static Rect _back = new Rect(0f, 0f, 0f, 0f);

		private static Rect _right = new Rect(0f, 0f, 0f, 0f);

		private static Rect _left = new Rect(0f, 0f, 0f, 0f);

		private static Rect _up = new Rect(0f, 0f, 0f, 0f);

		private static Rect _down = new Rect(0f, 0f, 0f, 0f);

		protected readonly CubeFace[] Faces = new CubeFace[6]
		{
			CubeFace.Front,
			CubeFace.Back,
			CubeFace.Right,
			CubeFace.Left,
			CubeFace.Top,
			CubeFace.Bottom
		};

		/// <summary>
		/// Shade per CubeFace value: 230 for front and back, 205 for right, left and bottom, 255
		/// for top.
		/// </summary>
		private readonly byte[] _baseFaceLight = new byte[6] { 230, 230, 205, 205, byte.MaxValue, 205 };

		/// <summary>
		/// Returns a new array on every read; quads are in CubeFace order, so (int)face picks a
		/// face's quad.
		/// </summary>
		private Vector3[][] Vertices
		{
			get
			{
				return new Vector3[6][]
				{
					new Vector3[4]
					{
						new Vector3(-0.25f, -1f, 0.25f),
						new Vector3(-0.25f, 1f, 0.25f),
						new Vector3(0.25f, 1f, 0.25f),
						new Vector3(0.25f, -1f, 0.25f)
					},
					new Vector3[4]
					{
						new Vector3(0.25f, -1f, -0.25f),
						new Vector3(0.25f, 1f, -0.25f),
						new Vector3(-0.25f, 1f, -0.25f),
						new Vector3(-0.25f, -1f, -0.25f)
					},
					new Vector3[4]
					{
						new Vector3(0.25f, -1f, 0.25f),
						new Vector3(0.25f, 1f, 0.25f),
						new Vector3(0.25f, 1f, -0.25f),
						new Vector3(0.25f, -1f, -0.25f)
					},
					new Vector3[4]
					{
						new Vector3(-0.25f, -1f, -0.25f),
						new Vector3(-0.25f, 1f, -0.25f),
						new Vector3(-0.25f, 1f, 0.25f),
						new Vector3(-0.25f, -1f, 0.25f)
					},
					new Vector3[4]
					{
						new Vector3(0.25f, 1f, -0.25f),
						new Vector3(0.25f, 1f, 0.25f),
						new Vector3(-0.25f, 1f, 0.25f),
						new Vector3(-0.25f, 1f, -0.25f)
					},
					new Vector3[4]
					{
						new Vector3(-0.25f, -1f, -0.25f),
						new Vector3(-0.25f, -1f, 0.25f),
						new Vector3(0.25f, -1f, 0.25f),
						new Vector3(0.25f, -1f, -0.25f)
					}
				};
			}
		}

		public HandBuilder(IAtlasResources atlasResources, IOptions options, IMeshDataFactory meshDataFactory, ISkinService skinService)
		{
			_options = options;
			_meshDataFactory = meshDataFactory;
			_skinService = skinService;
			_atlasResources = atlasResources;
		}

		public IMeshData BuildTool()
		{
			SetFace();
			IMeshData meshData = _meshDataFactory.Create();
			// Sets the texture on the shared hand atlas material, which affects everything drawn
			// with it.
			_atlasResources.HandAtlas.Material.mainTexture = _skinService.GetSkinTextureBySkinId(_options.Skin);
			// Six faces of four vertices give 24 vertices, and the colour calls below add 24
			// colours in the same face order.
			for (int i = 0; i < 6; i++)
			{
				CubeFace face = Faces[i];
				BuildFace(face, meshData, Vector3.zero);
			}
			// The shade face passed here is not the quad's own face: quads 0, 2 and 3 take Top's
			// 255, and quads 1, 4 and 5 take Front's 230.
			BuildSimpleFaceLight(CubeFace.Top, meshData, Vertices[0].Length);
			BuildSimpleFaceLight(CubeFace.Front, meshData, Vertices[1].Length);
			BuildSimpleFaceLight(CubeFace.Top, meshData, Vertices[2].Length);
			BuildSimpleFaceLight(CubeFace.Top, meshData, Vertices[3].Length);
			BuildSimpleFaceLight(CubeFace.Front, meshData, Vertices[4].Length);
			BuildSimpleFaceLight(CubeFace.Front, meshData, Vertices[5].Length);
			return meshData;
		}

		protected void BuildSimpleFaceLight(CubeFace face, IMeshData mesh, int vertexCount = 4)
		{
			byte b = _baseFaceLight[(int)face];
			for (int i = 0; i < vertexCount; i++)
			{
				mesh.Colors.Add(new Color32(b, b, b, byte.MaxValue));
			}
		}

		private void BuildFace(CubeFace face, IMeshData mesh, Vector3 position)
		{
			List<int> indices = mesh.GetIndices(_atlasResources.HandAtlas);
			BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
			Rect face2 = GetFace(face);
			int num = (int)face;
			Vector3[] array = new Vector3[4];
			// The same tilt turns every corner, and position is zero, so the box stays centred on
			// the origin.
			Quaternion quaternion = Quaternion.Euler(26.3f, 342f, 146f);
			for (int i = 0; i < array.Length; i++)
			{
				Vector3 vector = Vertices[num][i];
				array[i] = quaternion * vector;
			}
			BuildUtils.AddVertices(mesh.Vertices, array, position);
			BuildUtils.AddFaceUV(face2, mesh.Uv);
		}

		private void SetFace()
		{
			Vector2 offset = Vector2.zero;
			foreach (int value in Enum.GetValues(typeof(CubeFace)))
			{
				// Side faces take a 1 by 3 cell rect, while top and bottom are recomputed below as
				// 1 by 1.
				Rect value2 = ConvertCoords(TexCoords[value * 2], TexCoords[value * 2 + 1], offset, 1f, 3f);
				switch (value)
				{
				case 0:
					_forward = value2;
					break;
				case 1:
					_back = value2;
					break;
				case 2:
					_right = value2;
					break;
				case 3:
					_left = value2;
					break;
				case 4:
					value2 = ConvertCoords(TexCoords[value * 2], TexCoords[value * 2 + 1], offset);
					_up = value2;
					break;
				case 5:
					value2 = ConvertCoords(TexCoords[value * 2], TexCoords[value * 2 + 1], offset);
					_down = value2;
					break;
				}
			}
		}

		private Rect GetFace(CubeFace face)
		{
			switch (face)
			{
			case CubeFace.Front:
				return _forward;
			case CubeFace.Back:
				return _back;
			case CubeFace.Right:
				return _right;
			case CubeFace.Left:
				return _left;
			case CubeFace.Top:
				return _up;
			case CubeFace.Bottom:
				return _down;
			// Any other value falls back to an empty rect.
			default:
				return new Rect(0f, 0f, 0f, 0f);
			}
		}

		private Rect ConvertCoords(short x, short y, Vector2 offset, float scaleX = 1f, float scaleY = 1f)
		{
			// Cell rect to normalised UVs for a 64x64 texture split into 16x16 cells. For example,
			// x 13 with a 1 x 3 rect gives x 0.8125, width 0.0625 and height 0.1875.
			return NGUIMath.ConvertToTexCoords(new Rect((float)(int)x + offset.x, (float)(int)y + offset.y, scaleX, scaleY), 16, 16);
		}
	}
}
