namespace Planet.View.Game.GameMenu
{
    /// <summary>
    /// Singleplayer survival game menu.
    /// </summary>
    public interface ISingleplayerSurvivalGameMenuView : IGameMenuView
    {
    }
}
