namespace Planet.View.Game.HUD.Stats.LivesStats
{
    /// <summary>
    /// Life bar drawn as a row of heart sprites.
    /// </summary>
    public interface ILivesStatsView : IPoisonableStatsBase
    {
    }
}
