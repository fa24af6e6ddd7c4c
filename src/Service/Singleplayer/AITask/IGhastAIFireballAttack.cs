namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Makes a ghast shoot fireballs at its target.
    /// </summary>
    public interface IGhastAIFireballAttack : IEntityAIBase
    {
    }
}
