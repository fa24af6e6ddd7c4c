/*
 * Death texts for one kind of damage, and a releasable library that returns them by protocol
 * damage type.
 */
using Uniject.Interface;

namespace Planet.Model.DamageSource
{
    public interface IDamageSource
    {
        string DeathMessage { get; }
        string PlayerDeadMessage { get; }
    }

    public interface IDamageSourceLibrary : IReleasable
    {
        IDamageSource this[protocol.pDamageType damageType] { get; }
    }
}
