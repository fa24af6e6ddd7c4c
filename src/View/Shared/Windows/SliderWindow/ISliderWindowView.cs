/*
 * Internal slider input window configured in one call: labels, current, minimum and maximum
 * values, coins and price as longs, button texts, and optional flags, with multiLine defaulting to
 * true and an alternate positive button text.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.InputWindow;
using Planet.View.Shared.Windows.MessageWindow;

namespace Planet.View.Shared.Windows.SliderWindow
{
    interface ISliderWindowView : IInputWindowView
    {
        void SetParameters(string windowName, string messageLeft, string messageRight, int currentValue, long coins, string positiveButton, string negativeButton, int minValue, int maxValue, long price, int maxChars = 0, bool focus = false, bool multiLine = true, bool trueTypeFont = false, string alternatePositiveButton = null);
    }
}
