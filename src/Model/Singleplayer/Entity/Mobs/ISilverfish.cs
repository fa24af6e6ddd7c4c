namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A silverfish.
    /// </summary>
    public interface ISilverfish : IAggresiveMob
    {
    }
}
