/*
 * Exposes one controller per modal window kind, each as a read-only property typed by its own
 * controller interface, so callers reach every window through this single service instead of
 * resolving each controller on its own. It also reports whether any modal window is shown and
 * offers one call to hide opened windows. The interface does not define how these two members
 * relate to the separate controllers.
 */
using Planet.Controller.GenderAgeSelection;
using Planet.Controller.MainMenu.UpdateWindow;
using Planet.Controller.MultipleInputWindow;
using Planet.Controller.Shared.Windows.DialogCheckboxWindow;
using Planet.Controller.Shared.Windows.DialogWindow;
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Controller.Shared.Windows.MessageWindow;
using Planet.Controller.Shared.Windows.RateUsWindow;
using Planet.Controller.Shared.Windows.SliderWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsCheckboxDialogWindow;
using Planet.Controller.Shared.Windows.ThreeButtonsDialogWindow;

namespace Planet.Service.ModalWindowsService
{
    public interface IWindowsService
    {
        IBadReviewInputWindowController BadReviewInputWindowController { get; }
        IDialogCheckboxWindowController DialogCheckboxWindowController { get; }
        IDialogWindowController DialogWindowController { get; }
        IGenderAgeSelectionWindowController GenderAgeSelectionWindowController { get; }
        IGoodReviewDialogWindowController GoodReviewDialogWindowController { get; }
        IFancyMessageWindowController FancyMessageWindowController { get; }
        IInputWindowController InputWindowController { get; }
        /// <summary>
        /// Read-only query with no setter, so callers can check it before opening another window
        /// but cannot change it here.
        /// </summary>
        bool IsAnyModalWindowShown { get; }
        IMessageWindowController MessageWindowController { get; }
        IMultipleInputWindowController MultipleInputWindowController { get; }
        IRateUsWindowController RateUsWindowController { get; }
        ISliderWindowController SliderWindowController { get; }
        IThreeButtonsCheckboxDialogWindowController ThreeButtonsCheckboxDialogWindowController { get; }
        IThreeButtonsDialogWindowController ThreeButtonsDialogWindowController { get; }
        IUpdateWindowController UpdateWindowController { get; }
        /// <summary>
        /// Takes no arguments and returns nothing, so it gives no per-window result;
        /// IsAnyModalWindowShown is the only state query declared beside it.
        /// </summary>
        void HideOpenedWindows();
    }
}
