namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a calf.
    /// </summary>
    public interface ICalfMobView : ICowMobView
    {
    }
}
