/*
 * Shows one game mode in the map-select list. Initialize copies the mode's image, background
 * colour and single- or multiplayer sprite, then hands the mode to the ListItem base as its value
 * under its index string, then fills the captions. Captions are re-read from the stored mode's
 * CurrentCaptions whenever the localization service raises LocalizationChanged.
 */
using System;
using Planet.Enums.View;
using Planet.Model.View.GameConfiguration;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.Tools.Pool;
using Planet.View.Game.Shared.ListItem;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.MapSelect.MapSelectListItem
{
    internal class MapSelectListItem :
        ListItem,
        IMapSelectListItem
    {
        #region NGUI Childs

        [Specify("Background")]
        private UISprite _background;

        [Specify("Image/GameMode")]
        private UISprite _gameMode;

        [Specify("Image")]
        private UITexture _image;

        [Specify("DescriptionLabel")]
        private UILabel _label;
        
        #endregion

        public MapSelectListItem(
            [Resource("Prefabs/View/MainMenu/MapSelectListItem")]
            TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")]
            Font unityFont,
            [Resource("Fonts/MolotFont")]
            UIFont nguiFont,
            ILocalizationService localizationService)
            : base(obj, unityFont, nguiFont)
        {
            localizationService.LocalizationChanged += LocalizationServiceOnLocalizationChanged;
        }

        /// <summary>
        /// UpdateLocalization reads the mode back through GetValue, so it must run after
        /// base.Initialize stores it.
        /// </summary>
        public void Initialize(UnityTransform parent, GameConfigurationMode value, UIScrollView uiScrollView)
        {
            _image.mainTexture = value.Image.Texture;
            _background.color = value.Image.BackgroundColor;
            _gameMode.spriteName = value.IsSingleplayer ? "SingleplayerMode" : "MultiplayerMode";
            base.Initialize(parent, value.Index.ToString(), null, value, FontType.NGUI, uiScrollView, int.MinValue);
            UpdateLocalization();
            
        }

        /// <summary>
        /// Sets the background height, then queues a delayed anchor reset on the background and on
        /// every child widget so they relayout to the new height.
        /// </summary>
        public void SetHeight(int height)
        {
            Background.height = height;

            foreach (var uiWidget in Background.GetComponentsInChildren<UIWidget>())
            {
                uiWidget.ResetAndUpdateAnchorsDelayed();
            }
        }

        public void UpdateImage(Texture2D texture)
        {
            _image.mainTexture = texture;
        }

        private void LocalizationServiceOnLocalizationChanged()
        {
            UpdateLocalization();
        }

        /// <summary>
        /// The top caption goes to the base label and the bottom caption to the description label.
        /// </summary>
        private void UpdateLocalization()
        {
            var gameConfigurationMode = GetValue<GameConfigurationMode>();
            LocalizationCaptions value = gameConfigurationMode.CurrentCaptions;
            {
                Label.text = value.Top;
                _label.text = value.Bottom;
            }
        }
    }
}
