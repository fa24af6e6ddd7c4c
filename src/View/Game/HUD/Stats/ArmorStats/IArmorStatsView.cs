/*
 * Armor stats view whose vertical offset depends on whether absorption is enabled.
 */
namespace Planet.View.Game.HUD.Stats.ArmorStats
{
	public interface IArmorStatsView : IStatsViewBase
	{
		void SetVerticalOffset(bool isAbsorptionEnabled);
	}
}
