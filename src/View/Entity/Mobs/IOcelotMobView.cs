namespace Planet.View.Entity.Mobs
{
    /// <summary>
    /// View of an ocelot.
    /// </summary>
    public interface IOcelotMobView : ITamableMobEntityView
    {
    }
}
