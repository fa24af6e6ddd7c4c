/*
 * Builds sprite names for rows with highlighted and poisoned variants and passes them to the
 * virtual four-argument SetValue, so a subclass override such as the hunger row's right-to-left
 * fill is used. Suffixes go on the full and half names only, -hl before -poisoned, e.g.
 * Survival/life-full-hl-poisoned; the empty name never changes.
 */
using Planet.Service.Localization;
using Uniject;

namespace Planet.View.Game.HUD.Stats
{
    public abstract class PoisonableStats : AnimatingStatsBase, IPoisonableStatsBase
    {
        protected bool IsPoisoned;
        protected PoisonableStats(TestableGameObject obj, string spritePrefix, ILocalizationService localizationService) : base(obj, spritePrefix, localizationService)
        {
        }

        public void SetValue(int val, bool highLighted, bool isPoisoned = false)
        {
            IsPoisoned = isPoisoned;
            var fullName = SpritePrefix + "-full";
            var halfName = SpritePrefix + "-half";
            if (highLighted)
            {
                fullName += "-hl";
                halfName += "-hl";
            }
            
            if (IsPoisoned)
            {
                fullName += "-poisoned";
                halfName += "-poisoned";
            }
            SetValue(val, fullName, halfName, SpritePrefix + "-empty");
        }
    }
}
