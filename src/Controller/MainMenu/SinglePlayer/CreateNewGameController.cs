/*
 * Builds the form for naming and creating a new world, then reports the user's choices to whoever
 * subscribes to Closed. Show refills the difficulty drop-down from pooled items, one per
 * DifficultyType value, and then displays the view. When the view closes, ViewOnClosed passes on
 * the game type, the chosen difficulty label and the world name. If the name still equals the
 * placeholder text, it sends an empty string in its place.
 */
namespace Planet.Controller.MainMenu.SinglePlayer
{
    using System;
    using System.Collections.Generic;
    using Enums;
    using Planet.Controller.Shared.AdsTools;
    using Planet.Service.Singleplayer.Difficulty;
    using Planet.View;
    using Planet.View.Factory;
    using Planet.View.MainMenu.SinglePlayer;
    using Planet.View.Shared.DropDown.DropDownItem;

    public class CreateNewGameController : InteractableViewController, ICreateNewGameController
    {
        /// <summary>
        /// Longest world name the input field accepts; it is passed to the view in SetParameters.
        /// </summary>
        private const int MaxChars = 16;

        private readonly IPoolableFactory<IStringDropDownItem> _dropDownItemFactory;
        private readonly ICreateNewGameView _view;

        public CreateNewGameController(IViewStack viewStack, IAdsToolsController adsToolsController, ICreateNewGameView view, IPoolableFactory<IStringDropDownItem> dropDownItemFactory) : base(viewStack, adsToolsController, view)
        {
            _view = view;
            _view.Closed += ViewOnClosed;

            _dropDownItemFactory = dropDownItemFactory;
        }

        public event Action<GameType, string, string> Closed;

        public void Show(GameType gameType)
        {
            var listItems = new List<IDropDownItem<string>>();

            // Returns every item from the previous Show to the pool first, so reopening the form
            // reuses items instead of adding a second set.
            _dropDownItemFactory.PutAll();

            foreach (var difficultyType in Enum.GetValues(typeof(DifficultyType)))
            {
                var listItem = _dropDownItemFactory.Create();
                string localizedString = ((DifficultyType)difficultyType).ToLocalizedString();
                // The localized label is used as both the display text and the value. The chosen
                // "value" reported on close is therefore a localized string, not an enum.
                listItem.Initialize(_view.DropDownTransform, localizedString, localizedString);
                listItems.Add(listItem);
            }

            _view.Initialize(listItems, gameType);
            _view.SetParameters(LangResources.SinglePlayer.NewWorld, string.Empty, LangResources.Messages.WorldName, LangResources.SinglePlayer.Create, LangResources.Windows.Cancel, MaxChars, true);
            ShowView();
        }

        private void ViewOnClosed(GameType gameType, string value, string worldName)
        {
            if (Closed != null)
            {
                // Example: if the user never edits the field, worldName equals
                // LangResources.Messages.WorldName and subscribers get an empty string. That lets
                // them treat it as an empty name.
                Closed(gameType, value, worldName == LangResources.Messages.WorldName ? string.Empty : worldName);
            }
        }
    }
}
