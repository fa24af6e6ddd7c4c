namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A cow.
    /// </summary>
    public interface ICow : IAgeableEntity
    {
    }
}
