namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a lamb.
    /// </summary>
    public interface ILambMobView : ISheepMobView
    {
    }
}
