namespace Planet.Model.Entity
{
    /// <summary>
    /// A mob of a kind this client does not know.
    /// </summary>
    public interface IUnknownMob : IMobEntity
    {
    }
}
