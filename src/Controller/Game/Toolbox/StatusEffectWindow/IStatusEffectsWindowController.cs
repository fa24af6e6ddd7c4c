/*
 * A toolbox window refreshed with a list of status effects, the same list type that
 * ISurvivalToolboxController.UpdateStatusEffects takes.
 */
using System.Collections.Generic;
using Planet.Controller.Game.Toolbox.CraftWindow;
using Planet.Model.StatusEffects;

namespace Planet.Controller.Game.Toolbox.StatusEffectWindow
{
    public interface IStatusEffectsWindowController : IToolboxWindowController
    {
        void UpdateStatusEffects(List<StatusEffect> statusEffectsList);
    }
}
