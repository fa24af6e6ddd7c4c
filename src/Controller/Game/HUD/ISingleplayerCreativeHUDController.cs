namespace Planet.Controller.Game.HUD
{
    /// <summary>
    /// HUD of a singleplayer creative game.
    /// </summary>
    public interface ISingleplayerCreativeHUDController : IHUDController
    {
    }
}
