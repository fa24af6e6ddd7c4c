namespace Planet.Model.Entity
{
    /// <summary>
    /// A chicken.
    /// </summary>
    public interface IChickenMob : IBreedableMobEntity
    {
    }
}
