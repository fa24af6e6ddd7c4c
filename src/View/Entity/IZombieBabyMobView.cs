namespace Planet.View.Entity
{
    /// <summary>
    /// View of a baby zombie.
    /// </summary>
    public interface IZombieBabyMobView : IZombieMobView
    {
    }
}
