namespace Planet.Model.Entity
{
    /// <summary>
    /// A rabbit.
    /// </summary>
    public interface IRabbitMob : IBreedableMobEntity
    {
    }
}
