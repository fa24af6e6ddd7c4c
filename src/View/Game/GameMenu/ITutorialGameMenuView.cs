namespace Planet.View.Game.GameMenu
{
    /// <summary>
    /// Tutorial game menu.
    /// </summary>
    public interface ITutorialGameMenuView : ISurvivalGameMenuView
    {
    }
}
