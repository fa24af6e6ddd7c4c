/*
 * Raises a living entity's attack points while the effect lasts, by 3 per level step: level 0 adds
 * 3 and level 1 adds 6.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class StrengthStatusEffect : EatLastingEffect {

        public StrengthStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService) : base(toolsService, statusEffectService) {}
        protected override pStatusEffectType EffectType
        {
            get { return pStatusEffectType.Strength;  }
        }

        public int Koef
        {
            get { return 3 * (Data.HasValue ? Data.Value.Level + 1 : 0); }
        }

        public int PreviousKoef
        {
            get { return 3*(Data.HasValue ? PreviousLevel + 1 : 0); }
        }

        /// <summary>
        /// A level change swaps the old bonus for the new one; for example, going from level 0 to
        /// level 1 subtracts 3 and adds 6. The first application (PreviousLevel -1) only adds, and
        /// a repeat at the same level does nothing. Data must hold a value here.
        /// </summary>
        protected override void ApplyEffect()
        {
            if ( PreviousLevel != -1 && PreviousLevel != Data.Value.Level )
            {
                LivingEntity.AttackPoints.Minus( PreviousKoef );
                LivingEntity.AttackPoints.Plus( Koef );
            }
            else if ( PreviousLevel == -1 )
            {
                LivingEntity.AttackPoints.Plus( Koef );
            }

            PreviousLevel = Data.Value.Level;
        }

        protected override void FinishEffect()
        {
            LivingEntity.AttackPoints.Minus( Koef );

            base.FinishEffect();
        }
    }
}
