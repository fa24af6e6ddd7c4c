namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Survival game menu.
    /// </summary>
    public interface ISurvivalGameMenuController : IGameMenuController
    {
    }
}
