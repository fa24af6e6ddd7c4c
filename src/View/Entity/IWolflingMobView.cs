namespace Planet.View.Entity
{
    /// <summary>
    /// View of a wolf's young.
    /// </summary>
    public interface IWolflingMobView : IWolfMobView
    {
    }
}
