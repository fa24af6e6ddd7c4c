/*
 * Gives a survival player absorption points for the effect's duration. Absorption is 4 per level
 * step, capped at 16, and is cleared when the effect finishes. Ticking starts at Initialize only
 * if effect data is already present.
 */
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using UnityEngine;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class AbsorptionStatusEffect : EatLastingEffect
    {
        private ISurvivalSingleplayerPlayer _singleplayerPlayer;

        public AbsorptionStatusEffect(IToolsService toolsService, IStatusEffectService statusEffectService)
            : base(toolsService, statusEffectService)
        {
        }

        protected override protocol.pStatusEffectType EffectType
        {
            get
            {
                return protocol.pStatusEffectType.ABSORPTION;
            }
        }

        public override void Initialize(ILivingEntity entity)
        {
            // Becomes null when the entity is not a survival player.
            _singleplayerPlayer = entity as ISurvivalSingleplayerPlayer;
            LivingEntity = entity;
            if (Data != null)
            {
                IsTick = true;
            }
        }

        protected override void ApplyEffect()
        {
            // Level 0 gives 4, level 2 gives 12, and level 3 and above give 16.
            _singleplayerPlayer.Absorption = (int)MathU.Clamp(4 * (Data.Value.Level + 1), 0, 16);
        }

        protected override void FinishEffect()
        {
            _singleplayerPlayer.Absorption = 0;
            base.FinishEffect();
        }
    }
}
