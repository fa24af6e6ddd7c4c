namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A dog.
    /// </summary>
    public interface IDog : IMob
    {
    }
}
