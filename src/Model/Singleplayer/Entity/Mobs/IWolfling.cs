namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A wolf's young.
    /// </summary>
    public interface IWolfling : IWolf
    {
    }
}
