using System.Collections.Generic;
using UnityEngine;

namespace Planet.Tools
{
	/// <summary>
	/// Appends quads to mesh lists. A quad's four vertices go round its face; its two triangles are
	/// (2, 1, 0) and (3, 2, 0), so they share the 0-2 diagonal (builders that flip a quad rewrite
	/// these six indices to use the 1-3 diagonal).
	/// </summary>
	public static class BuildUtils
	{
		/// <summary>
		/// Adds the six indices of one quad whose first vertex is at vertexCount.
		/// </summary>
		public static void AddFaceIndices(int vertexCount, List<int> indices)
		{
			indices.Add(vertexCount + 2);
			indices.Add(vertexCount + 1);
			indices.Add(vertexCount);
			indices.Add(vertexCount + 3);
			indices.Add(vertexCount + 2);
			indices.Add(vertexCount);
		}

		/// <summary>
		/// Adds a ready-made index list, each index moved by offset.
		/// </summary>
		public static void AddIndices(List<int> indices, int[] source, int offset)
		{
			for (var i = 0; i < source.Length; i++)
			{
				indices.Add(source[i] + offset);
			}
		}

		public static void AddVertices(List<Vector3> vertices, Vector3[] source, Vector3 position)
		{
			for (var i = 0; i < source.Length; i++)
			{
				vertices.Add(source[i] + position);
			}
		}

		/// <summary>
		/// UVs of one quad in vertex order: bottom-right, top-right, top-left, bottom-left of the
		/// texture rectangle, as the face is seen from outside.
		/// </summary>
		public static void AddFaceUV(Rect rect, List<Vector2> uv)
		{
			uv.Add(new Vector2(rect.xMax, rect.yMin));
			uv.Add(new Vector2(rect.xMax, rect.yMax));
			uv.Add(new Vector2(rect.xMin, rect.yMax));
			uv.Add(new Vector2(rect.xMin, rect.yMin));
		}
	}
}
