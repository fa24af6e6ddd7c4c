/*
 * Base stats view contract: exposes its first sprite, current value and widget, plus scale and
 * value setters.
 */
namespace Planet.View.Game.HUD.Stats
{
	public interface IStatsViewBase : IView
	{
		UISprite FirstSprite { get; }

		int CurrentValue { get; }

		UIWidget Widget { get; }

		void SetScale(int freeSize);

		void SetValue(int val);
	}
}
