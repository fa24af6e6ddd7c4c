namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Task of a mob that walks through a door on its path.
    /// </summary>
    public interface IEntityAIDoorInteract : IEntityAIBase
    {
    }
}
