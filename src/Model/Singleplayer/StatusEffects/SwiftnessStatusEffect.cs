/*
 * Speeds a living entity up by multiplying its speed modifier by 1 + 0.2 × (level + 1) while the
 * effect lasts, so level 0 gives 1.2 and level 1 gives 1.4.
 */
using Planet.Service.Tools;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class SwiftnessStatusEffect : EatLastingEffect
    {
        public SwiftnessStatusEffect( IToolsService toolsService, IStatusEffectService statusEffectService ) : base( toolsService, statusEffectService )
        {}

        protected override pStatusEffectType EffectType
        {
            get { return pStatusEffectType.Swiftness; }
        }

        public float Koef
        {
            get
            {
                return 1 + (Data.HasValue ? 0.2f * (Data.Value.Level+1) : 0f);
            }
        }

        public float PreviousKoef
        {
            get
            {
                return 1 + ( Data.HasValue ? 0.2f * ( PreviousLevel + 1 ) : 0f );
            }
        }

        /// <summary>
        /// On a level change the old factor is divided out before the new one is multiplied in, for
        /// example 1.2 out and then 1.4 in; the first application (PreviousLevel -1) only
        /// multiplies, and the same level again changes nothing.
        /// </summary>
        protected override void ApplyEffect()
        {
            if ( PreviousLevel != -1 && PreviousLevel != Data.Value.Level )
            {
                LivingEntity.SpeedModifier.Divide( PreviousKoef );
                LivingEntity.SpeedModifier.Multiple( Koef );
            }
            else if ( PreviousLevel == -1 )
            {
                LivingEntity.SpeedModifier.Multiple( Koef );
            }

            PreviousLevel = Data.Value.Level;
        }

        protected override void FinishEffect()
        {
            LivingEntity.SpeedModifier.Divide(Koef);
            
            base.FinishEffect();
        }
    }
}
