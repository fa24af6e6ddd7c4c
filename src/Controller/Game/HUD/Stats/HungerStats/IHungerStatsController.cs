namespace Planet.Controller.Game.HUD.Stats.HungerStats
{
	/// <summary>
	/// Hunger bar of the survival HUD.
	/// </summary>
	public interface IHungerStatsController : IPoisonableStatsController
	{
	}
}
