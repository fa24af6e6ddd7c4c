namespace Planet.View.Entity
{
    /// <summary>
    /// View of a projectile of a kind this client does not know.
    /// </summary>
    public interface IUnknownProjectileEntityView : IThrowableEntityView
    {
    }
}
