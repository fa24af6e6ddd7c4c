namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A horse.
    /// </summary>
    public interface IHorse : IAgeableEntity
    {
    }
}
