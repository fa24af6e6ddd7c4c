namespace Planet.Model.Entity
{
    /// <summary>
    /// A baby zombie.
    /// </summary>
    public interface IZombieBabyMob : IZombieMob
    {
    }
}
