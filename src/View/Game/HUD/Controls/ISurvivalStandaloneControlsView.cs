namespace Planet.View.Game.HUD.Controls
{
    /// <summary>
    /// Keyboard and mouse controls of the survival HUD.
    /// </summary>
    public interface ISurvivalStandaloneControlsView : IStandaloneControlsView
    {
    }
}
