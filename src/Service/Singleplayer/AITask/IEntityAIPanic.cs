namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a hurt mob run away.
    /// </summary>
    public interface IEntityAIPanic : IEntityAIBase
    {
    }
}
