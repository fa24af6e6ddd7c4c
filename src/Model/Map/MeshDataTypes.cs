namespace Planet.Model.Map
{
	/// <summary>
	/// Vertex counts to size a new mesh for a known shape.
	/// </summary>
	public static class MeshDataTypes
	{
		/// <summary>
		/// Six faces of four vertices.
		/// </summary>
		public const int Cube = 24;
	}
}
