namespace Planet.Controller.Game.HUD.TopButtons
{
    /// <summary>
    /// Top buttons of the singleplayer creative HUD.
    /// </summary>
    public interface ISingleplayerCreativeTopButtonsController : ICreativeTopButtonsController
    {
    }
}
