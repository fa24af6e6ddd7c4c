namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a mob eat the grass it stands on.
    /// </summary>
    public interface IEntityAIEatGrass : IEntityAIBase
    {
    }
}
