/*
 * Stats view contract that adds animation playback and rewind.
 */
namespace Planet.View.Game.HUD.Stats
{
	public interface IAnimatingStatsBase : IStatsViewBase
	{
		void PlayAnimation();

		void RewindAnimation();
	}
}
