namespace Planet.View.Game.GameMenu
{
    /// <summary>
    /// Survival game menu.
    /// </summary>
    public interface ISurvivalGameMenuView : IGameMenuView
    {
    }
}
