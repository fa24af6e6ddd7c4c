namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Targets the nearest entity of a type that attacked the mob.
    /// </summary>
    public interface IEntityAITargetAggressor : IEntityAINearestAttackableTarget
    {
    }
}
