namespace Planet.Model.Entity
{
    /// <summary>
    /// A primed TNT block.
    /// </summary>
    public interface ITNTItem : IMapEntity
    {
    }
}
