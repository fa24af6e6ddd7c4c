namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A horse's foal.
    /// </summary>
    public interface IFoal : IHorse
    {
    }
}
