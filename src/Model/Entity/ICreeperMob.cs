namespace Planet.Model.Entity
{
    /// <summary>
    /// A creeper.
    /// </summary>
    public interface ICreeperMob : IMobEntity
    {
    }
}
