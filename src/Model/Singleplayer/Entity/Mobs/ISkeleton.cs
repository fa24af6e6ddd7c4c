namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A skeleton.
    /// </summary>
    public interface ISkeleton : IAggresiveMob
    {
    }
}
