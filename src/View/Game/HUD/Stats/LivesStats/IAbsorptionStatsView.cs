namespace Planet.View.Game.HUD.Stats.LivesStats
{
    /// <summary>
    /// Absorption bar drawn in the row above the life bar.
    /// </summary>
    public interface IAbsorptionStatsView : IStatsViewBase
    {
    }
}
