namespace Planet.Model.Entity
{
    /// <summary>
    /// A lightning strike.
    /// </summary>
    public interface ILightningEntity : IMapEntity
    {
    }
}
