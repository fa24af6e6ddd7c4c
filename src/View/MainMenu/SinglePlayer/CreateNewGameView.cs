/*
 * Implements the new-world dialog: the player types a world name and, for survival games only,
 * picks a value from an arrow drop-down. Initialize must run before the dialog is used, since it
 * fills the drop-down, sets the game type and sizes the background. Drop-down clicks update both
 * the shown item and the remembered selection. On a positive close the view raises Closed with
 * game type, selection and name, then closes itself.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Localization;
using Planet.View.Shared.DropDown;
using Planet.View.Shared.DropDown.DropDownItem;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.SinglePlayer
{
    public class CreateNewGameView : InputWindowView, ICreateNewGameView
    {
        [Specify("Background")]
        private readonly UISprite _background;

        [Specify("DropDown", CreateIfMissing = true)]
        private ArrowDropDown<string> _dropDown;

        [Specify("TextInput")]
        private readonly UIInput _worldName;

        private GameType _gameType;

        /// <summary>
        /// Value reported in Closed; it starts as the localized "Normal" text and then follows
        /// drop-down clicks.
        /// </summary>
        private string _selectedValue;

        public CreateNewGameView(
            [Resource(
                Path = "Prefabs/View/MainMenu/SinglePlayer/CreateNewGame",
                ScenePath = "UI Root/MainMenu"
                )] TestableGameObject obj,
            IDelayedStartLauncher delayedStartLauncher,
            IUIRootInheritor inheritor,
            [Resource(Path = "Fonts/TTF/Arial")] Font unityFont,
            [Resource(Path = "Fonts/MolotFont")] UIFont nguiFont,
            IUnityEventService eventService,
            ILocalizationService localizationService) : base(obj, delayedStartLauncher, inheritor, unityFont, nguiFont, eventService, localizationService)
        {
            // Exposes the drop-down's item container so outside code can parent the list items to
            // it.
            DropDownTransform = _dropDown.ItemsTransform;
            _dropDown.Clicked += DropDownOnClicked;
        }


        public event Action<GameType, string, string> Closed;

        public ITransform DropDownTransform { get; private set; }

        public void Initialize(List<IDropDownItem<string>> dropList, GameType gameType)
        {
            _selectedValue = LangResources.SinglePlayer.Normal;
            _dropDown.Initialize(dropList, UIPopupList.Position.Below);
            // dropList must hold at least one item, since the first entry is read as the initial
            // display value; an empty list throws here.
            _dropDown.Update(dropList[0].Model, dropList[0].Model);
            _gameType = gameType;
            // Only survival games let the player change the drop-down; for other types it stays
            // disabled.
            _dropDown.Enabled = _gameType == GameType.SingleplayerSurvival;
            // Creative games get the shorter 185 background, and every other type gets 247.
            _background.height = _gameType == (GameType.SingleplayerCreative)? 185: 247;
        }

        private void DropDownOnClicked(string value)
        {
            UpdateDropDown(value);
            _selectedValue = value;
        }

        protected override void OnClosed(WindowButtonType result)
        {
            // Only the positive button raises Closed and closes the window; any other result
            // leaves both to the base window.
            if (result == WindowButtonType.Positive)
            {
                if (Closed != null)
                {
                    Closed(_gameType, _selectedValue, _worldName.value);
                }

                Close();
            }
        }

        private void UpdateDropDown(string value)
        {
            _dropDown.Update(value, value);
        }
    }
}
