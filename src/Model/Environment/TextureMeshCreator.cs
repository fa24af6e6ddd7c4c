/*
 * Turns a texture's alpha into mesh data for one atlas. The texture becomes a 0/1 mask, and
 * BuildPlane covers its filled pixels with rectangles, one quad each, sharing corners through a
 * position-to-index cache. The volumetric path then copies the plane up by thickness with reversed
 * winding and adds side walls along filled/empty boundaries. GetMeshData sets _activeAtlas, every
 * index write reads it, and each public call clears it at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Environment
{
	public class TextureMeshCreator : ITextureMeshCreator
	{
		/// <summary>
		/// Two triangles per quad, (v2,v1,v0) and (v3,v2,v0), split along the v0-v2 diagonal;
		/// FlipFaces and the outline both assume this six-index layout.
		/// </summary>
		private readonly int[] _quadIndices = { 2, 1, 0, 3, 2, 0 };
		private const float AlphaThreshold = .5F;

		private readonly Vector2 _uvOffset = Vector2.one * 0.00001F;

		private readonly IMeshDataFactory _meshDataFactory;
		private readonly IAtlas _defaultAtlas;
		private IAtlas _activeAtlas;

		public TextureMeshCreator(IMeshDataFactory meshDataFactory)
		{
			_meshDataFactory = meshDataFactory;

			_defaultAtlas = new Atlas.Atlas(Enums.AtlasType.None, new[] { new Material(Shader.Find("Unlit/Texture"))});
		}

		#region Plane

		public IMeshData TextureToMeshData(Texture2D texture, IAtlas atlas = null)
		{
			return TextureToMeshData(texture, new Rect(0F, 0F, 1F, 1F), atlas);
		}

		/// <summary>
		/// Builds only the flat plane at y = 0; the pixel grid is rect times texture size, so a
		/// 64-pixel texture with rect width 0.5 gives 32 columns.
		/// </summary>
		public IMeshData TextureToMeshData(Texture2D texture, Rect rect, IAtlas atlas = null)
		{
			var meshData = GetMeshData(atlas);
			var mask = GetMask(texture, rect);

			var texWidth = MathU.FloorToInt(rect.width * texture.width);
			var texHeight = MathU.FloorToInt(rect.height * texture.height);

			BuildPlane(meshData, mask, texWidth, texHeight, rect);

			_activeAtlas = null;
			return meshData;
		}

		#endregion

		#region Volumetric

		public IMeshData TextureToMeshData(Texture2D texture, float thickness, bool outlineReuseVerts, IAtlas atlas = null)
		{
			return TextureToMeshData(texture, new Rect(0F, 0F, 1F, 1F), thickness, outlineReuseVerts, atlas);
		}

		public IMeshData TextureToMeshData(Texture2D texture, Rect rect, float thickness, bool outlineReuseVerts, IAtlas atlas = null)
		{
			var meshData = GetMeshData(atlas);
			var mask = GetMask(texture, rect);

			// Copy mask
			var textureMask = new byte[mask.Length];
			// BuildPlane zeroes mask as it consumes pixels, so the outline needs this untouched
			// copy.
			Array.Copy(mask, textureMask, mask.Length);

			var texWidth = MathU.FloorToInt(rect.width * texture.width);
			var texHeight = MathU.FloorToInt(rect.height * texture.height);

			var cachedVertices = BuildPlane(meshData, mask, texWidth, texHeight, rect);

			// ReflectPlane appends the top copies in the same order, so bottom vertex k has its
			// top twin at k + planeVerticesCount.
			var planeVerticesCount = meshData.Vertices.Count; // plane vertices count

			ReflectPlane(meshData, thickness);
			BuildOutline(meshData, textureMask, new Vector2i(texWidth, texHeight),
				planeVerticesCount, cachedVertices, thickness, outlineReuseVerts);

			_activeAtlas = null;
			return meshData;
		}

		#endregion

		#region Process

		private IMeshData GetMeshData(IAtlas atlas = null)
		{
			_activeAtlas = atlas == null ? _defaultAtlas : atlas;

			var meshData = _meshDataFactory != null
				? _meshDataFactory.Create(1000)
				: new MeshData();
			meshData.Initialize(1000, 0);

			return meshData;
		}

		/// <summary>
		/// The mask is row-major with rows w long, matching GetPixels' row-by-row order, so pixel
		/// (x, z) sits at x + z * w.
		/// </summary>
		private static byte[] GetMask(Texture2D texture, Rect rect)
		{
			var x = MathU.FloorToInt(rect.x * texture.width);
			var y = MathU.FloorToInt(rect.y * texture.height);
			var w = MathU.FloorToInt(rect.width * texture.width);
			var h = MathU.FloorToInt(rect.height * texture.height);

			var pixels = texture.GetPixels(x, y, w, h);
			// A spare row and column of zeros: BuildPlane reads the next entry before its bounds
			// test, and the last pixel's look-ahead lands here.
			var mask = new byte[(w + 1) * (h + 1)];
			for (var i = 0; i < pixels.Length; i++)
			{
				// Fill mask
				mask[i] = (byte)(pixels[i].a > AlphaThreshold ? 1 : 0);
			}
			return mask;
		}

		#endregion

		#region Plane

		/// <summary>
		/// Greedy meshing: each unvisited filled pixel starts a run that extends right while pixels
		/// are filled, then up while every pixel under the run stays filled. The rectangle becomes
		/// one quad and its pixels are zeroed. Returns the corner-to-vertex-index cache.
		/// </summary>
		private Dictionary<Vector2i, int> BuildPlane(IMeshData meshData, byte[] mask, int texWidth, int texHeight, Rect uvRect)
		{
			var cachedVertices = new Dictionary<Vector2i, int>();

			var pixelIndex = 0;
			var quadVertices = new Vector2i[4];
			var quadUV = new List<Vector2>(4);

			for (var z = 0; z < texHeight; z++)
			{
				for (var x = 0; x < texWidth;)
				{
					// Skip pixel if it`s empty
					if (mask[pixelIndex] == 0)
					{
						x++;
						pixelIndex++;
						continue;
					}

					var width = 1;
					for (; mask[pixelIndex + width] != 0 && x + width < texWidth; width++) { }

					var reachedBounds = false;
					int i;
					var height = 1;
					// height ends as the count of complete rows; for example, a run of width 3
					// whose next row has a gap gives height 1.
					for (; z + height < texHeight; height++)
					{
						for (i = 0; i < width; i++)
						{
							if (mask[pixelIndex + i + height * texWidth] == 0)
							{
								reachedBounds = true;
								break;
							}
						}

						if (reachedBounds) break;
					}

					quadVertices[0] = new Vector2i(x, z);
					quadVertices[1] = new Vector2i(x, z + height);
					quadVertices[2] = new Vector2i(x + width, z + height);
					quadVertices[3] = new Vector2i(x + width, z);

					var rect = new Rect { min = uvRect.min };
					// The rectangle's share of the grid is mapped into uvRect; x 2 and width 3 on
					// an 8-pixel row with a full uvRect gives u starting at 0.25 and spanning
					// 0.375.
					rect.min += new Vector2((float)x / texWidth * uvRect.width, (float)z / texHeight * uvRect.height);
					rect.size = new Vector2((float)width / texWidth * uvRect.width, (float)height / texHeight * uvRect.height);
					// Add fix to avoid lines between mesh
					rect.size -= _uvOffset;

					quadUV.Clear();
					BuildUtils.AddFaceUV(rect, quadUV);
					quadUV.Reverse();

					AddFace(meshData, quadVertices, quadUV, cachedVertices);

					// Remove found quad from mask
					for (var j = 0; j < height; j++)
					{
						for (i = 0; i < width; i++)
						{
							mask[pixelIndex + i + j * texWidth] = 0;
						}
					}

					x += width; // jump to last unchecked pixel
					pixelIndex += width;
				}
			}

			return cachedVertices;
		}

		/// <summary>
		/// Copies every plane vertex thickness higher with the same UV and repeats the triangles on
		/// the copies. Only the repeats are flipped, so the top faces away from the bottom.
		/// </summary>
		private void ReflectPlane(IMeshData meshData, float thickness)
		{
			var startVertexCount = meshData.Vertices.Count;
			var indices = meshData.GetIndices(_activeAtlas);

			for (var i = 0; i < startVertexCount; i++)
			{
				meshData.Vertices.Add(meshData.Vertices[i] + Vector3.up * thickness);
				meshData.Uv.Add(meshData.Uv[i]);
			}

			var trisCount = indices.Count;
			for (var i = 0; i < trisCount; i++)
			{
				indices.Add(indices[i] + startVertexCount);
			}

			FlipFaces(meshData, trisCount);
		}

		/// <summary>
		/// Reverses both triangles in each six-index group from startIndex: (2,1,0,3,2,0) becomes
		/// (0,1,2,3,0,2).
		/// </summary>
		private void FlipFaces(IMeshData meshData, int startIndex = 0)
		{
			var indices = meshData.GetIndices(_activeAtlas);
			for (var i = startIndex; i < indices.Count - _quadIndices.Length + 1; i += _quadIndices.Length)
			{
				SwapElementsByIndex(indices, i, i + 2);
				SwapElementsByIndex(indices, i + 4, i + 5);
			}
		}

		#endregion

		#region Outline

		/// <summary>
		/// Builds the side walls. For each axis, it walks the grid lines from the low border
		/// outward, marking each cell where crossing the line enters (1) or leaves (-1) the filled
		/// area. Equal neighbouring states merge into runs, and each run gets one vertical quad of
		/// height thickness.
		/// </summary>
		private void BuildOutline(IMeshData meshData, byte[] texMask, Vector2i texSize, int planeVerticesCount,
			Dictionary<Vector2i, int> cachedVertices, float thickness, bool useCachedVerts)
		{
			var textureWidth = texSize.X;
			var textureHeight = texSize.Z;

			var size = new[] { textureWidth, textureHeight };
			var quadVertices = new[] { 0, 1, 2, 3 };

			var quad = new Vector3[4];

			var indices = meshData.GetIndices(_activeAtlas);

			for (var i = 0; i < 2; i++)
			{
				var secondPlane = (i + 1) % 2;
				var planeSize = size[secondPlane];
				var position = new int[2];
				var plusDirection = new int[2];
				// The spare slot is never written, so the run scan's look-ahead at the line end
				// reads 0.
				var mask = new int[planeSize + 1];

				plusDirection[i] = 1;
				var plusDir = new Vector2i(plusDirection[0], plusDirection[1]);
				// Starting at -1 compares the outside with the first row or column, so border
				// pixels get walls; IsMaskContain treats out-of-range pixels as empty.
				position[i] = -1;
				while (position[i] < size[i])
				{
					var n = 0;
					// Compute the mask
					position[secondPlane] = 0;
					while (position[secondPlane] < planeSize)
					{
						mask[n] = GetMaskValue(texMask, textureWidth, textureHeight,
							new Vector2i(position[0], position[1]), plusDir);
						position[secondPlane]++;
						n++;
					}
					position[i]++;

					var pixelStartIndex = 0;

					while (pixelStartIndex < planeSize)
					{
						var pixelState = mask[pixelStartIndex];
						// Skip pixel if it`s empty
						if (pixelState == 0)
						{
							pixelStartIndex++;
							continue;
						}

						var width = 1;
						for (; mask[pixelStartIndex + width] == pixelState && pixelStartIndex + width < planeSize; width++) { }

						position[secondPlane] = pixelStartIndex;
						var widthMove = new int[2];
						widthMove[secondPlane] = width;

						var pixelA = new Vector2i(position[0] + widthMove[0], position[1] + widthMove[1]);
						var pixelB = new Vector2i(position[0], position[1]);

						// With reuse, the wall shares the plane's vertices and their top twins.
						// Otherwise it gets four vertices of its own, with UVs copied from the
						// plane vertices cached at its ends.
						if (useCachedVerts)
						{
							quadVertices[0] = cachedVertices[pixelA];
							quadVertices[3] = cachedVertices[pixelB];
							quadVertices[1] = quadVertices[0] + planeVerticesCount;
							quadVertices[2] = quadVertices[3] + planeVerticesCount;
						}
						else
						{
							// Remap quad
							for (var j = 0; j < quadVertices.Length; j++)
							{
								quadVertices[j] = j + meshData.Vertices.Count;
							}

							quad[0] = new Vector3(pixelA.X, 0, pixelA.Z);
							quad[3] = new Vector3(pixelB.X, 0, pixelB.Z);
							quad[1] = quad[0] + Vector3.up * thickness;
							quad[2] = quad[3] + Vector3.up * thickness;

							meshData.Vertices.AddRange(quad);

							// Add UV from plane
							meshData.Uv.Add(meshData.Uv[cachedVertices[pixelA]]);
							meshData.Uv.Add(meshData.Uv[cachedVertices[pixelA]]);
							meshData.Uv.Add(meshData.Uv[cachedVertices[pixelB]]);
							meshData.Uv.Add(meshData.Uv[cachedVertices[pixelB]]);
						}

						// After inverting the sign on the second axis, a positive state swaps
						// corners 0 and 2, reversing both triangles so that entering and leaving
						// walls face opposite ways.
						if (i != 0)
						{
							pixelState = -pixelState;
						}

						if (pixelState > 0)
						{
							SwapElementsByIndex(quadVertices, 0, 2);
						}

						for (var j = 0; j < _quadIndices.Length; j++)
						{
							indices.Add(quadVertices[_quadIndices[j]]);
						}

						// Remove found quad from mask
						for (var j = 0; j < width; j++)
						{
							mask[j] = 0;
						}

						pixelStartIndex += width;
					}
				}
			}
		}

		#endregion

		#region Static

		/// <summary>
		/// Returns 1 when only the neighbour is filled, -1 when only the pixel is, and 0 otherwise,
		/// so only boundaries produce walls.
		/// </summary>
		private static int GetMaskValue(byte[] mask, int width, int height, Vector2i pixel, Vector2i nearDir)
		{
			var nearPixel = pixel + nearDir;

			var isEnabledPixel = IsMaskContain(mask, width, height, pixel);
			var isEnabledNearPixel = IsMaskContain(mask, width, height, nearPixel);

			if (isEnabledPixel && isEnabledNearPixel) return 0;
			if (!isEnabledPixel && isEnabledNearPixel) return 1;
			if (isEnabledPixel) return -1;

			return 0;
		}

		private static bool IsMaskContain(byte[] mask, int width, int height, Vector2i point)
		{
			if (point.X < 0 || point.X >= width) return false;
			if (point.Z < 0 || point.Z >= height) return false;
			if (mask[point.X + point.Z * width] == 0) return false;

			return true;
		}

		private static void SwapElementsByIndex(IList list, int a, int b)
		{
			var temp = list[a];
			list[a] = list[b];
			list[b] = temp;
		}

		#endregion

		#region MeshBuilding

		private void AddFace(IMeshData meshData, Vector2i[] quadVertices, IList<Vector2> uvs, Dictionary<Vector2i, int> cachedVertices)
		{
			var startVertexCount = meshData.Vertices.Count;

			var indexes = new[] { 0, 1, 2, 3 };
			for (var i = 0; i < indexes.Length; i++)
			{
				indexes[i] += startVertexCount;
			}

			AddVertices(meshData, indexes, quadVertices, uvs, cachedVertices);

			var indices = meshData.GetIndices(_activeAtlas);

			for (var i = 0; i < _quadIndices.Length; i++)
			{
				indices.Add(indexes[_quadIndices[i]]);
			}
		}

		/// <summary>
		/// Adds only corners not already cached; each reused corner decrements offset so new
		/// corners take the next free index; for example, with 10 vertices and corner 0 cached at
		/// 4, corner 1 gets 10 instead of 11.
		/// </summary>
		private static void AddVertices(IMeshData meshData, int[] vertexIndexMap, Vector2i[] quadVertices,
			IList<Vector2> quadUV, Dictionary<Vector2i, int> cachedVertices)
		{
			var offset = 0;
			for (var i = 0; i < quadVertices.Length; i++)
			{
				var vert = quadVertices[i];
				int newIndex;

				if (cachedVertices.TryGetValue(vert, out newIndex))
				{
					vertexIndexMap[i] = newIndex;
					offset--;
				}
				else
				{
					vertexIndexMap[i] += offset;
					newIndex = vertexIndexMap[i];
					cachedVertices.Add(vert, newIndex);
					meshData.Vertices.Add(new Vector3(vert.X, 0F, vert.Z));
					meshData.Uv.Add(quadUV[i]);
				}
			}
		}

		#endregion
	}
}
