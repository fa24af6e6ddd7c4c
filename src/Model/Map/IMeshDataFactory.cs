/*
 * Creates mesh data, optionally sized by vertex count, and resizes for a maximum chunk count.
 */
namespace Planet.Model.Map
{
	public interface IMeshDataFactory
	{
		IMeshData Create(int vertexCount = 0);

		void Resize(uint maxChunkCount);
	}
}
