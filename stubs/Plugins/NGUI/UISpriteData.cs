// Part of the NGUI stand-in: one sprite's entry in its atlas.
public class UISpriteData
{
	public string name;

	/// <summary>The height of the sprite's unstretched top border, in pixels.</summary>
	public int borderTop;
}
