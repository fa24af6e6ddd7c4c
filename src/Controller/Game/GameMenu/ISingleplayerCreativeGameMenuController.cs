namespace Planet.Controller.Game.GameMenu
{
    /// <summary>
    /// Singleplayer creative game menu.
    /// </summary>
    public interface ISingleplayerCreativeGameMenuController : ICreativeGameMenuController
    {
    }
}
