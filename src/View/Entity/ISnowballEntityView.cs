namespace Planet.View.Entity
{
    /// <summary>
    /// View of a thrown snowball.
    /// </summary>
    public interface ISnowballEntityView : IThrowableEntityView
    {
    }
}
