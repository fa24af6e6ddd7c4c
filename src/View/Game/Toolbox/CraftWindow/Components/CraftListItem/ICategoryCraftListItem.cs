/*
 * Craft list item for a category, with a read-write open flag and an initializer that takes a
 * recipe, atlas, size, parent, name, scroll view and font.
 */
using Planet.Model.Atlas;
using Planet.Model.Craft;
using Planet.View.Game.Shared.ListItem;
using Uniject;

namespace Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem
{
	public interface ICategoryCraftListItem : ICraftListItem
	{
		bool CategoryOpen { get; set; }

		void Initialize(IRecipe recipe, IAtlas atlas, int size, ITransform parent, string objectName,
			UIScrollView uiScrollView, Planet.Enums.View.FontType fontType);
	}
}
