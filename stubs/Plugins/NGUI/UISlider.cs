// Part of the NGUI stand-in: a progress bar the user can drag.
public class UISlider : UIProgressBar
{
}
