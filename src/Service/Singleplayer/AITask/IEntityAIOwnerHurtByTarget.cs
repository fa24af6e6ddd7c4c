namespace Planet.Service.Singleplayer.AITask
{
    /// <summary>
    /// Targets whatever hurt the mob's owner.
    /// </summary>
    public interface IEntityAIOwnerHurtByTarget : IEntityAITarget
    {
    }
}
