namespace Planet.Model.Entity
{
    /// <summary>
    /// A pig.
    /// </summary>
    public interface IPigMob : IBreedableMobEntity
    {
    }
}
