/*
 * Status effect factory whose Poison and InstantDamage processors mostly come back null: for those
 * names Random.Range(0, 100) picks from 0 to 99, and only values 85 to 99, a 15 in 100 chance,
 * pass through to the base factory. Every other name always goes to the base factory.
 */
using System.Collections.Generic;
using Ninject;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects {
    public class UndeadStatusEffectFactory : StatusEffectFactory
    {
        private static readonly HashSet<string> ImmunityCache = new HashSet<string>{
            pStatusEffectType.Poison.ToString(),
            pStatusEffectType.InstantDamage.ToString()
        };

        public UndeadStatusEffectFactory(IKernel kernel) : base(kernel) {}
        
        public virtual HashSet<string> Immunity
        {
            get { return ImmunityCache; }
        }

        public override IStatusEffect GetProcessor( string actionType )
        {
            return !Immunity.Contains( actionType ) || Random.Range( 0, 100 ) >= 85 ? base.GetProcessor( actionType ) : null;
        }

        public override K GetProcessor<K>( string actionType )
        {
            return !Immunity.Contains( actionType ) || Random.Range( 0, 100 ) >= 85 ? base.GetProcessor<K>( actionType ) : null;
        }
    }
}
