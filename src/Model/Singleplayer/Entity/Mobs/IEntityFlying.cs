namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A hostile mob that flies and takes no fall damage.
    /// </summary>
    public interface IEntityFlying : IAggresiveMob
    {
    }
}
