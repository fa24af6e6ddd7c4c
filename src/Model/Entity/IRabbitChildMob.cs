namespace Planet.Model.Entity
{
    /// <summary>
    /// A rabbit's young.
    /// </summary>
    public interface IRabbitChildMob : IRabbitMob
    {
    }
}
