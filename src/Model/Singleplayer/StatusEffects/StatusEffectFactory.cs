/*
 * A Ninject-backed factory for IStatusEffect objects with a reversal flag. SetReversal only turns
 * IsReverse on, and this class offers no way to clear it.
 */
using Ninject;
using Planet.Service.Singleplayer.ActionProcessor;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class StatusEffectFactory : ProcessFactory<IStatusEffect>, IStatusEffectFactory
    {
        public StatusEffectFactory(IKernel kernel) : base(kernel)
        {
        }

        public bool IsReverse { get; protected set; }

        public void SetReversal()
        {
            IsReverse = true;
        }
    }
}
