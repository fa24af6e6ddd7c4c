namespace Planet.View.Entity
{
    /// <summary>
    /// View of a thrown egg.
    /// </summary>
    public interface IEggEntityView : IThrowableEntityView
    {
    }
}
