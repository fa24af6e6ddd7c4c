using Planet.Service.Singleplayer;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    /// <summary>
    /// A ghast, which flies and shoots fireballs.
    /// </summary>
    public interface IGhast : IEntityFlying, IRangedAttackMob
    {
    }
}
