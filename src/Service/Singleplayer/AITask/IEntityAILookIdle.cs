namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes an idle mob look around.
    /// </summary>
    public interface IEntityAILookIdle : IEntityAIBase
    {
    }
}
