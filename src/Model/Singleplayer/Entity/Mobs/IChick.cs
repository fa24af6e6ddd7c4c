namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A chicken's chick.
    /// </summary>
    public interface IChick : IChicken
    {
    }
}
