namespace Planet.Model.Singleplayer.Entity
{
    /// <summary>
    /// A hostile mob.
    /// </summary>
    public interface IAggresiveMob : IMob
    {
    }
}
