namespace Planet.Model.Entity
{
    /// <summary>
    /// A cow.
    /// </summary>
    public interface ICowMob : IBreedableMobEntity
    {
    }
}
