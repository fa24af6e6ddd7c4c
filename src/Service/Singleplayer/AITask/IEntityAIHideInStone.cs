namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a silverfish wander and hide inside stone.
    /// </summary>
    public interface IEntityAIHideInStone : IEntityAIWander
    {
    }
}
