using UnityEngine;

namespace Planet.Tools.Extensions
{
	/// <summary>
	/// Меш расширения.
	/// </summary>
	public static class MeshExtension
	{
		/// <summary>
		/// Расчитывает нормали относительно заданного центра.
		/// </summary>
		/// <param name="mesh">Сетка.</param>
		/// <param name="center">Центр.</param>
		public static void CalculateNormals(this Mesh mesh, Vector3 center)
		{
			var vertices = mesh.vertices;
			var newNormals = new Vector3[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				var vert = vertices[i];
				// Each normal points from center out through its vertex. A vertex that sits on
				// center gives a zero normal.
				newNormals[i] = (vert - center).normalized;
			}
			// Normals must be assigned back as a whole array; changing the array returned by
			// mesh.normals would not update the mesh.
			mesh.normals = newNormals;
		}
	}
}
