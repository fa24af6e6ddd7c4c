/*
 * Declares the craft window, which reports craft, craft-group and recipe clicks. It exposes the
 * craft button, the selected group and a button transform for each group, and can toggle the armor
 * and food craft buttons. Recipe data arrives as a dictionary from ItemCategory to lists of recipe
 * view models, and craft-button state as a list of button view models.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Craft;
using Planet.Model.View.Game.Toolbox.CraftWindow;
using Planet.View.Shared.ToolButton;
using Uniject;

namespace Planet.View.Game.Toolbox.CraftWindow
{
	public interface ICraftWindowView : IToolboxViewBase
	{
		event Action<IRecipe> CraftButtonClicked;

		event Action<CraftGroup> CraftTypeButtonClicked;

		event Action<IRecipe> RecipeListItemClicked;

		ITransform CraftButton { get; }

		CraftGroup SelectedCraftGroup { get; }

		void EnableCraftButton();

		ITransform GetCraftGroupButton(CraftGroup craftGroup);

		/// <summary>
		/// Initialize also takes the tool buttons, alongside the category-keyed recipe model;
		/// UpdateView takes both kinds of model at once.
		/// </summary>
		void Initialize(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> model, IToolButton[] toolButtons);

		void InitializeRecipesList(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> craftRecipesListViewModels);

		void SetRecipesList(IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> model);

		void ShowArmorCraftButton(bool isShow);

		void ShowFoodCraftButton(bool isShow);

		void UpdateCraftButton(IList<ICraftButtonViewModel> craftButtonModel);

		void UpdateView(IList<ICraftButtonViewModel> craftButtonModel, IDictionary<ItemCategory, List<ICraftRecipesListViewModel>> craftRecipesListViewModel);
	}
}
