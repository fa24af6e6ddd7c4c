namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Keeps a slime afloat in water.
    /// </summary>
    public interface IEntityAISlimeFloat : IEntityAIBase
    {
    }
}
