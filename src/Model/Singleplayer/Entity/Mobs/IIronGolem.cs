namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// An iron golem.
    /// </summary>
    public interface IIronGolem : ITameableEntity
    {
    }
}
