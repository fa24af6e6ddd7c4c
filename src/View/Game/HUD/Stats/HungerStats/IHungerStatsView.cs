namespace Planet.View.Game.HUD.Stats.HungerStats
{
    /// <summary>
    /// Hunger bar drawn as a row of food sprites.
    /// </summary>
    public interface IHungerStatsView : IPoisonableStatsBase
    {
    }
}
