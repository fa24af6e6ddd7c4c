namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a mob that burns in daylight look for shade.
    /// </summary>
    public interface IEntityAIFleeSun : IEntityAIBase
    {
    }
}
