namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Tutorial game menu.
    /// </summary>
    public interface ITutorialGameMenuController : ISurvivalGameMenuController
    {
    }
}
