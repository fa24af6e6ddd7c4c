/*
 * Passive mob that exposes a process factory of InfinityStatusEffect items.
 */
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Singleplayer.ActionProcessor;

namespace Planet.Model.Singleplayer.Entity.Mobs
{
    public interface ISpider : IPassiveMob
    {
        IProcessFactory<InfinityStatusEffect> InfinityStatusEffects { get; }
         
    }
}
