namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Singleplayer survival game menu.
    /// </summary>
    public interface ISingleplayerSurvivalGameMenuController : ISurvivalGameMenuController
    {
    }
}
