namespace Planet.Model.Entity
{
    /// <summary>
    /// A fireball shot by a ghast.
    /// </summary>
    public interface IGhastFireballEntity : IMapEntity
    {
    }
}
