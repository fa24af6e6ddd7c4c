namespace Planet.Service.EntityPool
{
    /// <summary>
    /// The enemy pool of a creative game.
    /// </summary>
    public interface ICreativeEntityPoolService : IEntityPoolService
    {
    }
}
