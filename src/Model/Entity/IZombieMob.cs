namespace Planet.Model.Entity
{
    /// <summary>
    /// A zombie.
    /// </summary>
    public interface IZombieMob : IMobEntity
    {
    }
}
