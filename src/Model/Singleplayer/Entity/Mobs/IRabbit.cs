namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A rabbit.
    /// </summary>
    public interface IRabbit : IAgeableEntity
    {
    }
}
