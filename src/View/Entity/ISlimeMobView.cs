namespace Planet.View.Entity
{
    /// <summary>
    /// View of a slime.
    /// </summary>
    public interface ISlimeMobView : IMobEntityView
    {
    }
}
