namespace Planet.View.Entity
{
    /// <summary>
    /// View of an arrow.
    /// </summary>
    public interface IArrowEntityView : IProjectileEntityView
    {
    }
}
