// Part of the NGUI stand-in: per-object event hooks, raised by the messages sent to the object.
using UnityEngine;

/// <summary>
/// Unlike NGUI's listener, this stub has only the click, double click, press and select hooks.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;

	private void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	private void OnDoubleClick()
	{
		if (onDoubleClick != null) onDoubleClick(gameObject);
	}

	private void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	private void OnSelect(bool selected)
	{
		if (onSelect != null) onSelect(gameObject, selected);
	}

	public void Clear()
	{
		onClick = null;
		onDoubleClick = null;
		onPress = null;
		onSelect = null;
	}

	public static UIEventListener Get(GameObject go)
	{
		var listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
