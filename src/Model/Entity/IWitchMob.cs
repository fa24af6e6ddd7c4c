namespace Planet.Model.Entity
{
    /// <summary>
    /// A witch.
    /// </summary>
    public interface IWitchMob : IMobEntity
    {
    }
}
