namespace Planet.Controller.Game.HUD.TopButtons
{
    /// <summary>
    /// Top buttons of the singleplayer survival HUD.
    /// </summary>
    public interface ISingleplayerSurvivalTopButtonsController : ISurvivalTopButtonsController
    {
    }
}
