/*
 * Aggressive mob exposing its slime size.
 */
namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface ISlime : IAggresiveMob
    {
        int SlimeSize { get; }
    }
}
