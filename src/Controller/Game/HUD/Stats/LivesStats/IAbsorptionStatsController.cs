namespace Planet.Controller.Game.HUD.Stats.LivesStats
{
	/// <summary>
	/// Absorption bar shown above the health bar.
	/// </summary>
	public interface IAbsorptionStatsController : IStatsController
	{
	}
}
