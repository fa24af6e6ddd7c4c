/*
 * Map select list item initialized from a game configuration mode, with a settable height and an
 * image updated from a texture.
 */
using Planet.Model.View.GameConfiguration;
using Planet.View.Game.Shared.ListItem;
using UnityEngine;
using Uniject.Impl;

namespace Planet.View.MainMenu.MapSelect.MapSelectListItem
{
	public interface IMapSelectListItem : IListItem
	{
		void Initialize(UnityTransform parent, GameConfigurationMode value, UIScrollView uiScrollView);

		void SetHeight(int height);

		void UpdateImage(Texture2D texture);
	}
}
