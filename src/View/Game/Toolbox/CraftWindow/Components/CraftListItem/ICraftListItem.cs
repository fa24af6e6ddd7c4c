/*
 * Craft recipe list item contract: initialized from a recipe, atlas, size and count with a
 * craftable flag, it holds a tool button, takes write-only selected and craftable flags, and
 * updates from a recipes-list view model.
 */
using Planet.Model.Atlas;
using Planet.Model.Craft;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.View.Game.Shared.ListItem;
using Planet.View.Shared.ToolButton;
using Uniject;

namespace Planet.View.Game.Toolbox.CraftWindow.Components.CraftListItem
{
	public interface ICraftListItem : IListItem
	{
		bool CanBeCrafted { set; }

		bool Selected { set; }

		IToolButton ToolButton { get; }

		/// <summary>
		/// Both measuring methods return float sizes: one from a text string, one from a label
		/// width.
		/// </summary>
		float CalculatePrintedSize(string text);

		float CalculateResultWidth(float labelWidth);

		void Initialize(IRecipe recipe, IAtlas atlas, int size, int count, bool canBeCrafted, ITransform parent, string objectName, UIScrollView uiScrollView, Planet.Enums.View.FontType fontType);

		void SetToolButton(IToolButton toolButton);

		void Update(ICraftRecipesListViewModel model);
	}
}
