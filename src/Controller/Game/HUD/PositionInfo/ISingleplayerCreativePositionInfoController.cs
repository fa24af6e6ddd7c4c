namespace Planet.Controller.Game.HUD.PositionInfo
{
    /// <summary>
    /// Position bar of the singleplayer creative HUD.
    /// </summary>
    public interface ISingleplayerCreativePositionInfoController : ICreativePositionInfoController
    {
    }
}
