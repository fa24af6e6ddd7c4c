namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A wolf.
    /// </summary>
    public interface IWolf : ITameableEntity
    {
    }
}
