namespace Planet.Model.Entity
{
    /// <summary>
    /// Flight physics of the fishing hook.
    /// </summary>
    public interface IMovingFishingHookComponent : IMovingProjectileEntityComponent
    {
    }
}
