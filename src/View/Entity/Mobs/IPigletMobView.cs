namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of a piglet.
    /// </summary>
    public interface IPigletMobView : IPigMobView
    {
    }
}
