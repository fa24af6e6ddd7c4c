/*
 * Ageable entity that can be tamed. It has a tame component, a set of taming item ids, a tame skin
 * id, a staying flag with a toggle, and a check on whether to attack a target.
 */
using Planet.Model.Singleplayer.Entity.Breeding;
using System.Collections.Generic;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ITameableEntity : IAgeableEntity
    {
        bool IsStaying { get; set; }
        ISingleplayerTame Tame { get; }
        byte TameSkinId { get; }
        HashSet<short> TamingItems { get; }

        void SetTame(ITameableEntity entity);
        bool ShouldAttackEntity(ILivingEntity target);
        void ToggleStaying();
    }
}
