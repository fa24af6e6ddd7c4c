/*
 * Slider view for tips that also sets a count label text.
 */
using Planet.View.ProgressBar;

namespace Planet.View.MainMenu.Tips
{
    internal interface ITipsView : ISliderView
    {
        void SetCountLabelText(string text);
		
    }
}
