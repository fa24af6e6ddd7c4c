namespace Planet.Model.Entity
{
    /// <summary>
    /// A chicken's chick.
    /// </summary>
    public interface IChickMob : IChickenMob
    {
    }
}
