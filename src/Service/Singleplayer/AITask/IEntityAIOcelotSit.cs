namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a tamed ocelot walk to a block and sit on it.
    /// </summary>
    public interface IEntityAIOcelotSit : IEntityAIBase
    {
    }
}
