namespace Planet.Model.Entity
{
    /// <summary>
    /// An enderman.
    /// </summary>
    public interface IEndermanMob : IMobEntity
    {
    }
}
