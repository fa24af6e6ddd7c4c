namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a chick.
    /// </summary>
    public interface IChickMobView : IChickenMobView
    {
    }
}
