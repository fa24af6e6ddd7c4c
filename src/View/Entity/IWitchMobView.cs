namespace Planet.View.Entity
{
    /// <summary>
    /// View of a witch.
    /// </summary>
    public interface IWitchMobView : IArmedMobEntityView
    {
    }
}
