/*
 * Lists the saved single-player games of one game type and runs the create, overwrite, delete and
 * play flows started from that list. ShowView(GameType) must set _gameType before the list is
 * built, because both the filter and the new-game form read it. Creating a world goes through the
 * create-game controller, then name checks, then an optional overwrite dialog. The chosen game
 * type, difficulty and target save are held in fields until the dialog's Closed handler runs.
 * Every path that starts a game goes through Play, which closes this view and raises Closed with
 * Positive. Escape raises Closed with Negative.
 */
namespace Planet.Controller.MainMenu.SinglePlayer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Enums;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Service.ModalWindowsService;
    using Planet.Service.Singleplayer;
    using Planet.Service.Singleplayer.Difficulty;
    using Planet.Tools.FileProcessing;
    using Planet.View;
    using Planet.Enums.View;
    using Planet.View.Factory;
    using Planet.View.MainMenu.Singleplayer.SavedGameListItem;
    using Planet.View.MainMenu.SinglePlayer;
    using Shared.Windows.MessageWindow;
    using UnityEngine;
    using Uniject.Impl;
    using Uniject.Interface;

    public class SingleplayerController : InteractableViewController, ISingleplayerController
    {
        private readonly ICreateNewGameController _createNewGameController;
        /// <summary>
        /// Caches screenshot textures by full file path so that reopening the list can skip reading
        /// the file again. An entry is dropped when its game is played.
        /// </summary>
        protected readonly Dictionary<string, Texture2D> MapScreenshotCache = new Dictionary<string, Texture2D>();
        private readonly ISingleplayerView _view;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// Game type and difficulty chosen in the new-game form, kept so the overwrite dialog's
        /// handler can start the game later.
        /// </summary>
        private GameType _createdGameType;
        private List<ISavedGameListItem> _list;
        protected INbtFileService NbtFileService;
        protected IPoolableFactory<ISavedGameListItem> SavedGamePoolableFactory;
        private GameType _gameType;
        private readonly IGameDifficulty _gameDifficulty;
        private DifficultyType _createdDifficultyType;
        /// <summary>
        /// Target of the pending overwrite or delete dialog. Each is set before its one-shot Closed
        /// handler is subscribed and is read inside that handler.
        /// </summary>
        private ISavedGame _overwrittenSavedGame;
        private ISavedGameListItem _deletedListItem;

        public SingleplayerController(IViewStack viewStack, IAdsToolsController adsToolsController, ISingleplayerView view, INbtFileService nbtFileService, IPoolableFactory<ISavedGameListItem> savedGamePoolableFactory, IWindowsService windowsService, ICreateNewGameController createNewGameController, IGameDifficulty gameDifficulty) : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _windowsService = windowsService;
            _createNewGameController = createNewGameController;
            _gameDifficulty = gameDifficulty;
            NbtFileService = nbtFileService;
            SavedGamePoolableFactory = savedGamePoolableFactory;
            _view.CreateButtonClicked += ViewOnCreateButtonClicked;
        }

        public event Action<WindowButtonType, GameType> Closed;

        public void ShowView(GameType gameType)
        {
            _gameType = gameType;
            ShowView();
        }

        public override void ShowView(bool back)
        {
            base.ShowView(back);

            // Puts every list item back into the pool before building the list again, so items
            // from an earlier show are reused.
            SavedGamePoolableFactory.PutAll();

            var savedGames = NbtFileService.GetSavedGames(false);
            var transform = new UnityTransform(_view.ScrollView.gameObject);

            var listNumber = 0;
            
            // Capacity covers all saves, but only saves of the current game type are added, so the
            // list may end up shorter.
            _list = new List<ISavedGameListItem>(savedGames.Count);

            foreach (var savedGame in savedGames)
            {
                if (savedGame.GameType != _gameType)
                {
                    continue;
                }

                var listItem = SavedGamePoolableFactory.Create();
                Texture2D screenshot = null;

                // If the screenshot file is missing, screenshot stays null. If the path is cached,
                // TryGetValue fills it. Only otherwise is a new texture built from the file's
                // bytes.
                if(savedGame.Screenshot.Exists && !MapScreenshotCache.TryGetValue(savedGame.Screenshot.FullName, out screenshot))
                {
                    // Created at 0x0; Unity's LoadImage resizes the texture to the decoded image's
                    // size.
                    screenshot = new Texture2D(0, 0, TextureFormat.ARGB32, false);

                    byte[] errEx = null;

                    try
                    {
                        errEx = File.ReadAllBytes(savedGame.Screenshot.FullName);
                    }
                    catch (Exception)
                    {
                        //ignore some issues
                    }

                    screenshot.LoadImage(errEx);
                }

                // Numbers count only the games that pass the filter, padded to five digits: the
                // third shown game gets "00002".
                listItem.Initialize(transform, (listNumber++).ToString("00000"), savedGame, _view.ScrollView, screenshot);
                listItem.Clicked += ListItemOnClicked;
                _list.Add(listItem);
            }

            _view.Initialize(_list, -1);
        }

        public override IList<IReleasable> Release()
        {
            // Unsubscribes before base.Release so that the view, which is returned for release, no
            // longer calls back into this controller.
            _view.CreateButtonClicked -= ViewOnCreateButtonClicked;

            var list = base.Release();
            list.Add(SavedGamePoolableFactory);
            list.Add(_view);

            SavedGamePoolableFactory = null;

            return list;
        }

        /// <summary>
        /// Runs once per form close, because it unsubscribes itself first. The name checks run in a
        /// fixed order: empty, then non-ASCII, then not allowed. Each failure shows a message whose
        /// close handler reopens the form. Example: a name of "   " trims to "" and gets the
        /// empty-name message.
        /// </summary>
        private void CreateNewGameControllerOnClosed(GameType gameType, string value, string worldName)
        {
            _createdGameType = gameType;
            _createNewGameController.Closed -= CreateNewGameControllerOnClosed;
            worldName = worldName.Trim();

            if (string.IsNullOrEmpty(worldName))
            {
                _windowsService.MessageWindowController.Closed += NotAllowedNewWorldNameMessageWindowOnClosed;
                _windowsService.MessageWindowController.ShowEmptyWorldName();
                return;
            }

            if (!worldName.IsASCIIString())
            {
                _windowsService.MessageWindowController.Closed += NotAllowedNewWorldNameMessageWindowOnClosed;
                _windowsService.MessageWindowController.ShowEnglishOnlyCharacters();
                return;
            }

            if (!worldName.IsAllowedName())
            {
                _windowsService.MessageWindowController.Closed += NotAllowedNewWorldNameMessageWindowOnClosed;
                _windowsService.MessageWindowController.ShowContainsSpecialCharacters();
                return;
            }

            // Only an exact match with the localized Normal label gives Normal; any other value,
            // including an empty one, becomes Peaceful.
            _createdDifficultyType = value == LangResources.SinglePlayer.Normal ? DifficultyType.Normal : DifficultyType.Peaceful;
            var savedGame = NbtFileService.CreateSavedGame(worldName, _createdGameType, value == LangResources.SinglePlayer.Normal ? DifficultyType.Normal : DifficultyType.Peaceful);

            // A save with this name already exists, so the user must confirm before it is deleted
            // and replaced.
            if (savedGame.Exists)
            {
                // The handler removes itself from the dialog's Closed event when it runs.
                _overwrittenSavedGame = savedGame;
                _windowsService.DialogWindowController.Closed += OverwriteDialogWindowControllerOnClosedOnce;
                _windowsService.DialogWindowController.ShowOverwriteSavedGameDialog(worldName);
            }
            else
            {
                // New save: the difficulty is applied at once and the game starts without a
                // dialog.
                _gameDifficulty.SetCurrentDifficultyType(value == LangResources.SinglePlayer.Normal ? DifficultyType.Normal : DifficultyType.Peaceful);
                Play(_createdGameType);
            }
        }

        private void ListItemOnClicked(SavedGameListItemActionType actionType, Planet.View.Game.Shared.ListItem.IListItem listItem)
        {
            var savedGame = listItem.GetValue<ISavedGame>();

            switch (actionType)
            {
                case SavedGameListItemActionType.Play:
                    NbtFileService.LoadSavedGame(savedGame);
                    // Drops the cached texture for this save, so the next list build reads its
                    // screenshot from disk again.
                    MapScreenshotCache.Remove(listItem.GetValue<ISavedGame>().Screenshot.FullName);
                    Play(savedGame.GameType);
                    break;

                case SavedGameListItemActionType.Delete:
                    _windowsService.DialogWindowController.ShowDeleteSavedGameDialog();
                    // Subscribed after the dialog is shown; the handler removes itself when it
                    // runs.
                    _deletedListItem = (ISavedGameListItem) listItem;
                    _windowsService.DialogWindowController.Closed += DeleteDialogWindowControllerOnClosedOnce;
                    break;

                case SavedGameListItemActionType.UploadOnline:
                    // Upload is accepted but does nothing here; only values outside the enum reach
                    // the throw below.
                    break;

                default:
                    throw new ArgumentOutOfRangeException("actionType", actionType, null);
            }
        }

        /// <summary>
        /// Removes itself before handling, so the dialog's later closes for other purposes do not
        /// run the overwrite logic again.
        /// </summary>
        private void OverwriteDialogWindowControllerOnClosedOnce(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= OverwriteDialogWindowControllerOnClosedOnce;
            OverwriteRoomDialogWindowControllerOnClosed(windowButtonType, _overwrittenSavedGame);
        }

        private void DeleteDialogWindowControllerOnClosedOnce(WindowButtonType windowButtonType)
        {
            _windowsService.DialogWindowController.Closed -= DeleteDialogWindowControllerOnClosedOnce;
            DeleteSavedGameDialogWindowControllerOnClosed(windowButtonType, _deletedListItem);
        }

        /// <summary>
        /// After the user dismisses a name error, the form opens again so they can enter another
        /// name.
        /// </summary>
        private void NotAllowedNewWorldNameMessageWindowOnClosed()
        {
            _windowsService.MessageWindowController.Closed -= NotAllowedNewWorldNameMessageWindowOnClosed;
            ViewOnCreateButtonClicked();
        }

        /// <summary>
        /// Positive deletes the existing save before starting, using the difficulty stored when the
        /// form closed. Negative goes back to the new-game form instead of the list.
        /// </summary>
        private void OverwriteRoomDialogWindowControllerOnClosed(WindowButtonType windowButtonType, ISavedGame savedGame)
        {
            switch (windowButtonType)
            {
                case WindowButtonType.Positive:
                    savedGame.Delete();
                    _gameDifficulty.SetCurrentDifficultyType(_createdDifficultyType);
                    Play(_createdGameType);
                    break;
                case WindowButtonType.Negative:
                    ViewOnCreateButtonClicked();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        private void ViewOnCreateButtonClicked()
        {
            // Subscribes before Show so the form's close is always handled. The handler
            // unsubscribes itself each time, so repeated opens do not stack handlers.
            _createNewGameController.Closed += CreateNewGameControllerOnClosed;
            _createNewGameController.Show(_gameType);
        }

        protected override void OnEscapePressed()
        {
            base.OnEscapePressed();
            // Escape leaves without starting a game, reported as Negative with the game type this
            // list was showing.
            OnClosed(WindowButtonType.Negative, _gameType);
        }

        private void DeleteSavedGameDialogWindowControllerOnClosed(WindowButtonType windowButtonType, ISavedGameListItem listItem)
        {
            switch (windowButtonType)
            {
                // Deletes the save, removes its item from the shown list, returns the item to the
                // pool and redraws the view from the shortened list.
                case WindowButtonType.Positive:
                    var savedGame = listItem.GetValue<ISavedGame>();
                    savedGame.Delete();
                    _list.Remove(listItem);
                    SavedGamePoolableFactory.Put(listItem);
                    _view.Initialize(_list, -1);
                    break;
                case WindowButtonType.Negative:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("windowButtonType", windowButtonType, null);
            }
        }

        private void OnClosed(WindowButtonType buttonType, GameType gameType)
        {
            var handler = Closed;
            if (handler != null)
            {
                handler(buttonType, gameType);
            }
        }

        /// <summary>
        /// Closes this view before raising Closed, so subscribers react with the list already gone.
        /// </summary>
        private void Play(GameType gameType)
        {
            Close();
            OnClosed(WindowButtonType.Positive, gameType);
        }
    }
}
