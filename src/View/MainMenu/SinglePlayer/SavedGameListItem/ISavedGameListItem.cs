/*
 * Saved game list item initialized from a saved game and a screenshot; its own Clicked event also
 * carries an action type.
 */
using System;
using Planet.Tools.FileProcessing;
using Planet.Enums.View;
using Planet.View.Game.Shared.ListItem;
using UnityEngine;
using Uniject;

namespace Planet.View.MainMenu.Singleplayer.SavedGameListItem
{
	public interface ISavedGameListItem : IListItem
	{
		event Action<SavedGameListItemActionType, IListItem> Clicked;

		void Initialize(ITransform parent, string name, ISavedGame savedGame, UIScrollView uiScrollView, Texture2D screenshot);
	}
}
