namespace Planet.Controller.Game.HUD.Stats.LivesStats
{
	/// <summary>
	/// Health bar of the survival HUD.
	/// </summary>
	public interface ILivesStatsController : IPoisonableStatsController
	{
	}
}
