namespace Planet.Model.Entity
{
    /// <summary>
    /// A wolf's young.
    /// </summary>
    public interface IWolflingMob : IWolfMob
    {
    }
}
