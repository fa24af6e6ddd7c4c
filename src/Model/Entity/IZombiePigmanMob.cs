namespace Planet.Model.Entity
{
    /// <summary>
    /// A zombie pigman.
    /// </summary>
    public interface IZombiePigmanMob : IMobEntity
    {
    }
}
