/*
 * Armor stats controller: passes the absorption-dependent vertical offset to its view and skips
 * showing while the current armor value is zero.
 */
using Planet.View.Game.HUD.Stats.ArmorStats;

namespace Planet.Controller.Game.HUD.Stats.ArmorStats
{
	internal class ArmorStatsController : StatsController, IArmorStatsController
	{
		private readonly IArmorStatsView _view;

		public ArmorStatsController(IArmorStatsView view) : base(view)
		{
			_view = view;
		}

		public void SetVerticalOffset(bool isAbsorptionEnabled)
		{
			_view.SetVerticalOffset( isAbsorptionEnabled );
		}
		
		public override void ShowView()
		{
			// Prevent show of empty armor stat.
			if (CurrentValue != 0) base.ShowView();
		}
	}
}
