/*
 * An options window shown in or out of game, optionally at an item or group. Closed returns an
 * item type and a bool.
 */
using System;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Enums.View;

namespace Planet.Controller.Shared.Options
{
    public interface IOptionsController : IInteractableViewController
    {
        void Show(bool inGame);
        void Show(bool inGame, OptionsItemType option);
        /// <summary>
        /// inGame defaults to false here but to true in ShowAndSelectGroup.
        /// </summary>
        void ShowAndHighlightItem(OptionsItemType itemType, bool inGame = false);
        void ShowAndSelectGroup(OptionsGroupType groupType, bool inGame = true);

        event Action<OptionsItemType, bool> Closed;
    }
}
