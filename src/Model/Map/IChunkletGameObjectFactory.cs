using Planet.View.Map;
using Uniject.Interface;

namespace Planet.Model.Map
{
	/// <summary>
	/// Releasable, so the game objects it holds can be freed as a group.
	/// </summary>
	public interface IChunkletGameObjectFactory : IReleasable
	{
		IChunkletGameObject CreateChunkletGameObject(IChunklet chunklet);

		/// <summary>
		/// Resize takes a diameter, so the number of objects it keeps follows the view distance.
		/// </summary>
		void Resize(int diameter);
	}
}
