namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Keeps a mob afloat in water.
    /// </summary>
    public interface IEntityAISwimming : IEntityAIBase
    {
    }
}
