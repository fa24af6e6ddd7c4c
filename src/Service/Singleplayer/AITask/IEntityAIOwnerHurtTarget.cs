namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Targets whatever the mob's owner hurt.
    /// </summary>
    public interface IEntityAIOwnerHurtTarget : IEntityAITarget
    {
    }
}
