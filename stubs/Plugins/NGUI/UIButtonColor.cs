// Part of the NGUI stand-in: tints the widget of the button's object by its state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;
	private Color mDefaultColor = Color.white;
	private bool mDefaultColorRead;

	/// <summary>The colour of the normal state: the target widget's colour when first asked.</summary>
	public Color defaultColor
	{
		get
		{
			ReadDefaultColor();
			return mDefaultColor;
		}
		set
		{
			mDefaultColorRead = true;
			mDefaultColor = value;
			if (mState == State.Normal) ApplyColor();
		}
	}

	protected UIWidget targetWidget
	{
		get { return GetComponent<UIWidget>(); }
	}

	public virtual void SetState(State state, bool instant)
	{
		ReadDefaultColor();
		mState = state;
		ApplyColor();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	private void ReadDefaultColor()
	{
		if (mDefaultColorRead) return;
		mDefaultColorRead = true;
		var w = targetWidget;
		if (w != null) mDefaultColor = w.color;
	}

	private void ApplyColor()
	{
		var w = targetWidget;
		if (w == null) return;
		switch (mState)
		{
			case State.Hover: w.color = hover; break;
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = mDefaultColor; break;
		}
	}
}
