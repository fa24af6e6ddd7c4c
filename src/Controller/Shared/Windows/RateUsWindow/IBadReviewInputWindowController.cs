/*
 * Multiple-input window for bad reviews. ShowInput takes an optional view model that defaults to
 * null.
 */
using Planet.Controller.MultipleInputWindow;
using Planet.Model.View.Windows;

namespace Planet.Controller.Shared.Windows.RateUsWindow {
    public interface IBadReviewInputWindowController : IMultipleInputWindowController {
        void ShowInput(IMultipleInputWindowViewModel model = null);
    }
}
