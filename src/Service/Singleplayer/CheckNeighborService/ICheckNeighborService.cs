/*
 * Declares a single NotifyNeighbor call that takes a Vector3i block position.
 */
using Planet.Tools.Map;

namespace Planet.Service.SinglePlayer.CheckNeighborService
{
	public interface ICheckNeighborService
	{
		void NotifyNeighbor(Vector3i pos);
	}
}
