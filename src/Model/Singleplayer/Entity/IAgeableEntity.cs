/*
 * Mob that carries age and breeding components and a set of short item ids that lure it.
 * CreateChild takes another ageable entity and returns an ageable entity, and CreateUpdatedEvent
 * builds a protocol update message.
 */
using Planet.Model.Singleplayer.Entity.Age;
using Planet.Model.Singleplayer.Entity.Breeding;
using protocol;
using System.Collections.Generic;

namespace Planet.Model.Singleplayer.Entity
{
    public interface IAgeableEntity : IMob
    {
        ISingleplayerAge Age { get; }
        ISingleplayerBreeding Breeding { get; }
        HashSet<short> LuringItems { get; }

        IAgeableEntity CreateChild(IAgeableEntity ageableEntity);
        void GrowingUp();
        pMapEntityUpdatedEvent CreateUpdatedEvent();
    }
}
