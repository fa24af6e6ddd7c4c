namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a slime hop at its target and hit it.
    /// </summary>
    public interface ISlimeAIAttack : IEntityAIHop
    {
    }
}
