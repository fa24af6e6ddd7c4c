/*
 * Rating dialog that exposes an int Value and a ResetSliderValue call.
 */
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Uniject.Interface;

namespace Planet.View.Shared.Windows.RateUsWindowView
{
    public interface IRateUsWindowView : IDialogWindowView
    {
        int Value { get; }
        void ResetSliderValue();
    }
}
