namespace Planet.View.Entity
{
    /// <summary>
    /// View of a ghast's fireball.
    /// </summary>
    public interface IGhastFireballEntityView : IThrowableEntityView
    {
    }
}
