namespace Planet.View.Entity
{
    /// <summary>
    /// Armed mob view that also wears armour.
    /// </summary>
    public interface IArmoredMobEntityView : IArmedMobEntityView
    {
    }
}
