/*
 * Process factory of status effects that is also a component and releasable, with a reversal
 * switch and an IsReverse flag.
 */
using System.Diagnostics.Contracts;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.Components;
using Uniject;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public interface IStatusEffectFactory : IProcessFactory<IStatusEffect>, IComponent, IReleasable
    {
        bool IsReverse { get; }

        void SetReversal();
    }
}
