/*
 * Singleplayer view initialized from saved game list items, with removeIndex defaulting to -1; it
 * exposes its scroll view and a create click.
 */
using System.Collections.Generic;
using System;
using Planet.Tools.NGUIExtensions;
using Planet.View.MainMenu.Singleplayer.SavedGameListItem;
using Planet.View.Shared.Windows.DialogWindow;

namespace Planet.View.MainMenu.SinglePlayer
{
	public interface ISingleplayerView : IInteractableView
	{
		event Action CreateButtonClicked;

		UIScrollViewAdv ScrollView { get; }

		void Initialize(IList<ISavedGameListItem> list, int removeIndex = -1);
	}
}
