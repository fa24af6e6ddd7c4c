namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A pumpkin head.
    /// </summary>
    public interface IPumpkinHead : IAggresiveMob
    {
    }
}
