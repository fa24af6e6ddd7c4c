/*
 * An AI task for an IMob; one Initialize overload also takes a System.Type, and the other omits
 * it.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Singleplayer.AITask
{
    public interface IEntityAIAttackOnCollide : IEntityAIBase
    {
        IEntityAIBase Initialize(IMob mob, System.Type type, bool findIfCantSeen);

        IEntityAIBase Initialize(IMob mob, bool findIfCantSeen);
    }
}
