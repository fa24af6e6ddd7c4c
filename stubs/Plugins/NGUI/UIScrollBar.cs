// Part of the NGUI stand-in: a slider showing a scroll view's position.
public class UIScrollBar : UISlider
{
}
