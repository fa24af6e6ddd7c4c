/*
 * Slider view that also takes an int progress value and can toggle a back button.
 */
using Planet.Tools.NGUIExtensions;
using Uniject.Interface;

namespace Planet.View.ProgressBar
{
    public interface IProgressBarView : ISliderView
    {
        void SetProgress(int value);
        void EnableBackButton(bool value);
    }
}
