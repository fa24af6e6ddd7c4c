namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Keeps a mob that burns in daylight off sunlit paths.
    /// </summary>
    public interface IEntityAIRestrictSun : IEntityAIBase
    {
    }
}
