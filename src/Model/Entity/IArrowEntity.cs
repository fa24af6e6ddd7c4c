namespace Planet.Model.Entity
{
    /// <summary>
    /// An arrow in flight or stuck in place.
    /// </summary>
    public interface IArrowEntity : IMapEntity
    {
    }
}
