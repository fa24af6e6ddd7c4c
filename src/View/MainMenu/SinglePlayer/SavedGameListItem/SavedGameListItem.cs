/*
 * Draws one saved-game card in the single-player list: name, date, game type, difficulty and
 * screenshot, plus play, delete and upload buttons. The buttons all report through a single
 * Clicked event tagged with a SavedGameListItemActionType and the item itself. Cards are pooled,
 * so Initialize refills every field on each reuse and OnPutToPool drops old subscribers.
 */
using System;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Tools.FileProcessing;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared.ListItem;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.MainMenu.Singleplayer.SavedGameListItem
{
    internal class SavedGameListItem : ListItem, ISavedGameListItem
    {
        [Specify("Background")]
        protected override UIWidget Background { get; set; }

        [Specify]
        private UIButtonAdv _button;

        [Specify("DateLabel")]
        private UILabel _dateLabel;

        [Specify("DeleteButton")]
        private UIButtonAdv _deleteButton;

        [Specify("DifficultyLabel")]
        private UILabel _difficultyLabel;

        [Specify("GameTypeLabel")]
        private UILabel _gameTypeLabel;

        [Specify("ScreenshotTexture")]
        private UITexture _screenshotTexture;

        [Specify("UploadOnlineButton")]
        private UIButtonAdv _uploadOnlineButton;

        public SavedGameListItem([Resource(Path = "Prefabs/View/MainMenu/SinglePlayer/SavedGameListItem")]
                                 TestableGameObject obj, [Resource(Path = "Fonts/TTF/Arial")] Font unityFont,
                                 [Resource(Path = "Fonts/MolotFont")] UIFont nguiFont)
            : base(obj, unityFont, nguiFont)
        {
            _deleteButton.Clicked += DeleteButtonOnClicked;
            _uploadOnlineButton.Clicked += UploadOnlineButtonOnClicked;
            _button.Clicked += ButtonOnClicked;
        }

        public event Action<SavedGameListItemActionType, IListItem> Clicked;

        public override void OnPutToPool()
        {
            // Clearing subscribers before returning to the pool stops a reused card from reporting
            // clicks to whoever listened to its previous use.
            Clicked = null;
            base.OnPutToPool();
        }

        public void Initialize(ITransform parent, string name, ISavedGame savedGame, UIScrollView uiScrollView, Texture2D screenshot)
        {
            // The saved game's name becomes the item's display text, and the saved game itself is
            // stored as the item's data.
            base.Initialize(parent, name, savedGame.GameName, savedGame, FontType.NGUI, uiScrollView);

            // Uses a 12-hour clock with an AM/PM designator, so mid-afternoon shows as e.g. 02:05
            // PM; the separators come from the current culture.
            _dateLabel.text = savedGame.DateTime.ToString("dd/MM/yyyy hh:mm tt");
            // The upload button is hidden on every Initialize, so its click path is never
            // reachable from a freshly filled card.
            _uploadOnlineButton.gameObject.SetActive(false);
            // Any game type other than survival is labelled as creative.
            _gameTypeLabel.text = savedGame.GameType == GameType.SingleplayerSurvival
                                      ? LangResources.Common.SingleplayerSurvivalMode
                                      : LangResources.Common.SingleplayerCreativeMode;
            _deleteButton.Label.text = LangResources.Common.Delete;
            _uploadOnlineButton.Label.text = LangResources.SinglePlayer.UploadOnline;
            // Any difficulty other than Normal is labelled Peaceful.
            _difficultyLabel.text = savedGame.Difficulty == DifficultyType.Normal
                                        ? LangResources.SinglePlayer.Normal
                                        : LangResources.SinglePlayer.Peaceful;

            // Creative saves hide the difficulty label, since only the other types show one.
            _difficultyLabel.gameObject.SetActive(savedGame.GameType != GameType.SingleplayerCreative);

            _screenshotTexture.mainTexture = screenshot;
        }

        private void ButtonOnClicked()
        {
            OnClicked(SavedGameListItemActionType.Play, this);
        }

        private void DeleteButtonOnClicked()
        {
            OnClicked(SavedGameListItemActionType.Delete, this);
        }

        private void UploadOnlineButtonOnClicked()
        {
            OnClicked(SavedGameListItemActionType.UploadOnline, this);
        }

        private void OnClicked(SavedGameListItemActionType savedGameListItemActionType, IListItem arg2)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = Clicked;
            if (handler != null)
            {
                handler(savedGameListItemActionType, arg2);
            }
        }
    }
}
