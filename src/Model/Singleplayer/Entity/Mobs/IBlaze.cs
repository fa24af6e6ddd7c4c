using Planet.Service.Singleplayer;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A blaze, which shoots fireballs.
    /// </summary>
    public interface IBlaze : IAggresiveMob, IRangedAttackMob
    {
    }
}
