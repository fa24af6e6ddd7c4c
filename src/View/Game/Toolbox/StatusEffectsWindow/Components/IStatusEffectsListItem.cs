using Planet.Model.StatusEffects;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Game.Toolbox.StatusEffectsWindow.Components
{
	/// <summary>
	/// Pooled row of the status effects window showing one effect.
	/// </summary>
	public interface IStatusEffectsListItem : IRuntimeInstantiatedItem, IPoolable, IReleasable
	{
		StatusEffect Model { get; }
		int Height { get; }

		void Initialize(ITransform parent, StatusEffect model);
	}
}
