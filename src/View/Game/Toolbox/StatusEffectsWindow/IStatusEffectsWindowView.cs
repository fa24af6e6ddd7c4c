/*
 * Status effects toolbox window: it exposes positive and negative item transforms, their panel
 * widths and the item list, and is updated from a list of status effects.
 */
using System.Collections.Generic;
using Planet.Model.StatusEffects;
using Planet.View.Game.Toolbox.StatusEffectsWindow.Components;
using Uniject;

namespace Planet.View.Game.Toolbox.StatusEffectsWindow
{
	public interface IStatusEffectsWindowView : IToolboxViewBase
	{
		ITransform PositiveItems { get; }
		ITransform NegativeItems { get; }

		List<IStatusEffectsListItem> Items { get; }

		float NegativePanelWidth { get; }

		float PositivePanelWidth { get; }

		void UpdateStatusEffects(List<StatusEffect> list);
	}
}
