/*
 * View that updates itself from a given StatusEffect.
 */
using Planet.Model.StatusEffects;

namespace Planet.View.Game.Survival
{
	public interface INauseaStatusEffectView
	{
		void Update(StatusEffect statusEffect);
	}
}
