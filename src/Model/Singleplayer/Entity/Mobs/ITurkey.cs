namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A turkey.
    /// </summary>
    public interface ITurkey : IAgeableEntity
    {
    }
}
