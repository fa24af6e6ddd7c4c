namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a ghast fly to random points.
    /// </summary>
    public interface IGhastAIRandomFly : IEntityAIBase
    {
    }
}
