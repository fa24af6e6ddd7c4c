namespace Planet.View.Game.HUD.Position
{
    /// <summary>
    /// Position bar view of the survival HUD.
    /// </summary>
    public interface ISurvivalPositionInfoView : IPositionInfoView
    {
    }
}
