/*
 * A survival toolbox for the tutorial. It toggles the armor and status effect buttons, stops
 * blinking and sets the current recipe id. It exposes the transforms of the craft button, the
 * inventory button, the in-window craft button and the workbench slots.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;
using Planet.Model.Entity.TileEntity;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.StatusEffects;
using UnityEngine;
using Uniject;
using Uniject.Interface;

namespace Planet.Controller.Game.Toolbox
{
    public interface ITutorialToolboxController : ISurvivalToolboxController
    {
        void EnableArmorButton(bool value);
        void EnableStatusEffectsButton(bool value);
        void StopBlinking();

        void StopBlinkCraftGroup();

        void SetCurrentRecipeId(int itemid);

        /// <summary>
        /// Same signature as IHotbarController.GetWorkbenchSlotTransform.
        /// </summary>
        ITransform GetWorkbenchSlotTransform(int slot);

        event Action<bool> RecipeListItemClicked;
        ITransform CraftButton { get; }
        ITransform InventoryButton { get; }
        ITransform CraftButtonInCraftWindow { get; }

        /// <summary>
        /// Carries the same enum type as ISurvivalInventoryWindowController.ButtonClicked.
        /// </summary>
        event Action<SurvivalInventoryWindowButtonType> ToolboxShowing;
    }
}
