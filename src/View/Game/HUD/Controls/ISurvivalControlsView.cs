namespace Planet.View.Game.HUD.Controls
{
    /// <summary>
    /// Touch controls of the survival HUD.
    /// </summary>
    public interface ISurvivalControlsView : ITouchControlsView
    {
    }
}
