/*
 * Input window shown with an int range, a current value and a long price. Its Closed returns the
 * button and an int.
 */
using Planet.Controller.Shared.Windows.InputWindow;
using Planet.Enums.View;
using System;

namespace Planet.Controller.Shared.Windows.SliderWindow {
    public interface ISliderWindowController : IInputWindowController {
        event Action<WindowButtonType, int> Closed;
        void Show(int minValue, int maxValue, int currentValue, long price);
    }
}
