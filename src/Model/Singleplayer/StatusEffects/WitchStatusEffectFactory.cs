/*
 * Status effect factory that returns null for Regeneration and Poison, matched against the enum
 * names, so those effects get no processor; every other name is handed to the base factory
 * unchanged.
 */
using System.Collections.Generic;
using Ninject;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects {
    public class WitchStatusEffectFactory : StatusEffectFactory
    {
        private static readonly HashSet<string> Immunity = new HashSet<string>{
            pStatusEffectType.Regeneration.ToString(),
            pStatusEffectType.Poison.ToString()
        };
        public WitchStatusEffectFactory(IKernel kernel) : base(kernel) {}

        public override IStatusEffect GetProcessor( string actionType )
        {
            return !Immunity.Contains( actionType ) ? base.GetProcessor( actionType ) : null;
        }

        public override K GetProcessor<K>( string actionType )
        {
            return !Immunity.Contains( actionType ) ? base.GetProcessor<K>( actionType ) : null;
        }

    }
}
