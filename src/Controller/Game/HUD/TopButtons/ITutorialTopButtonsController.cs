namespace Planet.Controller.Game.HUD.TopButtons
{
    /// <summary>
    /// Top buttons of the tutorial HUD.
    /// </summary>
    public interface ITutorialTopButtonsController : ISurvivalTopButtonsController
    {
    }
}
