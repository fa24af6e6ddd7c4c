/*
 * Craft sub-item whose initializer takes a width, count and craftable flag, plus an isLastItem
 * flag.
 */
using Planet.Model.Atlas;
using Planet.Model.Craft;
using Planet.View.Game.Shared.ListItem;
using Uniject;

namespace Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem
{
	public interface ICraftListSubItem : ICraftListItem
	{
		void Initialize(IRecipe recipe, IAtlas atlas, int width, int count, bool canBeCrafted,
			ITransform parent, string name, UIScrollView uiScrollView, bool isLastItem, Planet.Enums.View.FontType fontType);
	}
}
