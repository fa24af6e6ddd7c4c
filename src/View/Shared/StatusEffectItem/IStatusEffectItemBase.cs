/*
 * Pooled status effect entry. Initialize binds a StatusEffect under a parent, Update takes another
 * StatusEffect to refresh it, and Model and a float Height are exposed.
 */
using Planet.Model.StatusEffects;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.StatusEffectItem
{
    public interface IStatusEffectItemBase : IRuntimeInstantiatedItem, IPoolable, IReleasable
    {
        float Height { get; }

        StatusEffect Model { get; }

        void Initialize(ITransform parent, StatusEffect model);
        void Update(StatusEffect statusEffect);
    }
}
