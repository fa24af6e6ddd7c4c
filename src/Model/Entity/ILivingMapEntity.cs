/*
 * A map entity that can die. It decides whether it may be attacked from a byte setting, the same
 * type as IChunk.AttackMobsAllowed.
 */
namespace Planet.Model.Entity
{
    public interface ILivingMapEntity : IMapEntity
    {
        bool Dead { get; set; }
        bool CanBeAttacked(byte playerChunkAttackMobAllowedState);
    }
}
