// Part of the NGUI stand-in: where a pop-up list opens relative to its button.
public class UIPopupList : UnityEngine.MonoBehaviour
{
	public enum Position
	{
		Auto,
		Above,
		Below,
	}
}
