// Part of the NGUI stand-in: ties a draggable object to the scroll view that its drags scroll.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
