namespace Planet.Model.Singleplayer.Entity
{
    /// <summary>
    /// A fireball in flight.
    /// </summary>
    public interface ISingleplayerFireball : ISingleplayerProjectileEntity
    {
    }
}
