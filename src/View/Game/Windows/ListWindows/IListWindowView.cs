/*
 * Generic list window over a list view model: it is initialized with the model, refreshed, reset
 * to its start position, and reports action button clicks.
 */
using Planet.Model.View.Game.Windows.ListWindows;
using Planet.Tools.Pool;
using System;

namespace Planet.View.Game.Windows.ListWindows
{
	public interface IListWindowView<TModel> : IOffsettableView, IInteractableView
		where TModel : IListWindowViewModel
	{
		event Action ActionButtonClicked;
		void Initialize(TModel viewModel);
		void Refresh();
		void ResetPosition();
	}
}
