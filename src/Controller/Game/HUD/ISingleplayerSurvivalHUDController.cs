namespace Planet.Controller.Game.HUD
{
    /// <summary>
    /// HUD of a singleplayer survival game.
    /// </summary>
    public interface ISingleplayerSurvivalHUDController : ISurvivalHUDController
    {
    }
}
