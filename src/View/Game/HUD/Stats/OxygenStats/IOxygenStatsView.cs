namespace Planet.View.Game.HUD.Stats.OxygenStats
{
    /// <summary>
    /// Oxygen bar drawn as a row of bubble sprites.
    /// </summary>
    public interface IOxygenStatsView : IStatsViewBase
    {
    }
}
