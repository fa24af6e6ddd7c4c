namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a rabbit walk to a farm block and eat its crop.
    /// </summary>
    public interface IEntityAIRaidFarm : IEntityAIBase
    {
    }
}
