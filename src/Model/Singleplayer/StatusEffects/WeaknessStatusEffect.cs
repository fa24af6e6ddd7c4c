/*
 * Lowers a living entity's attack points by 4 × (level + 1), clamped to the range 0 to 20, while
 * the effect lasts: level 0 removes 4, level 4 removes 20, and level 6 still removes 20.
 */
using Planet.Service.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class WeaknessStatusEffect : EatLastingEffect {

        public WeaknessStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService) : base(toolsService, statusEffectService) {}
        protected override pStatusEffectType EffectType
        {
            get { return pStatusEffectType.Weakness; }
        }

        public int Koef
        {
            get { return MathU.Clamp( 4 * ( Data.HasValue ? Data.Value.Level + 1 : 0 ), 0, 20 ); }
        }

        public int PreviousKoef
        {
            get { return MathU.Clamp( 4 * ( Data.HasValue ? PreviousLevel + 1 : 0 ), 0, 20 ); }
        }

        /// <summary>
        /// A level change gives back the old penalty before taking the new one; the first
        /// application (PreviousLevel -1) only subtracts, a repeat at the same level does nothing,
        /// and FinishEffect gives back the current penalty.
        /// </summary>
        protected override void ApplyEffect()
        {
            if ( PreviousLevel != -1 && PreviousLevel != Data.Value.Level )
            {
                LivingEntity.AttackPoints.Plus( PreviousKoef );
                LivingEntity.AttackPoints.Minus( Koef );
            }
            else if ( PreviousLevel == -1 )
            {
                LivingEntity.AttackPoints.Minus( Koef );
            }

            PreviousLevel = Data.Value.Level;
        }

        protected override void FinishEffect()
        {
            LivingEntity.AttackPoints.Plus(Koef);
            
            base.FinishEffect();
        }
    }
}
