namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Breaks a closed door that stands on the mob's path.
    /// </summary>
    public interface IEntityAIBreakDoor : IEntityAIDoorInteract
    {
    }
}
