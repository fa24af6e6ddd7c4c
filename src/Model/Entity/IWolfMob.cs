namespace Planet.Model.Entity
{
    /// <summary>
    /// A wolf.
    /// </summary>
    public interface IWolfMob : ITamableMobEntity
    {
    }
}
