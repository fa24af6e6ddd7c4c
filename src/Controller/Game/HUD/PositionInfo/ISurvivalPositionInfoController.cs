namespace Planet.Controller.Game.HUD.PositionInfo
{
    /// <summary>
    /// Position bar of the survival HUD.
    /// </summary>
    public interface ISurvivalPositionInfoController : IPositionInfoController
    {
    }
}
