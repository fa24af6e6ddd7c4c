namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A pig.
    /// </summary>
    public interface IPig : IAgeableEntity
    {
    }
}
