namespace Planet.View.Game.GameMenu
{
    /// <summary>
    /// Singleplayer creative game menu.
    /// </summary>
    public interface ISingleplayerCreativeGameMenuView : ICreativeGameMenuView
    {
    }
}
