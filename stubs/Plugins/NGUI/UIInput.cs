// Part of the NGUI stand-in: a text field; its label shows the value (or the default text), Submit runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public enum Validation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username,
		Name,
	}

	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public delegate char OnValidate(string text, int charIndex, char addedChar);

	/// <summary>The input whose onSubmit or onChange delegates are running.</summary>
	public static UIInput current;

	/// <summary>The input that has the focus, or null.</summary>
	public static UIInput selection;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public KeyboardType keyboardType = KeyboardType.Default;
	public Validation validation = Validation.None;
	public int characterLimit;
	public OnValidate onValidate;

	/// <summary>The label's colour while it shows the value (it keeps its own colour for the default text).</summary>
	public Color activeTextColor = Color.white;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue = "";
	private string mDefaultText = "";
	private Color mDefaultColor;
	private bool mDefaultColorRead;

	/// <summary>A blank prefab's field has no label assigned: the label of its child "Label" is taken, made if missing.</summary>
	private void Awake()
	{
		if (label != null) return;
		var child = transform.Find("Label");
		if (child == null)
		{
			var go = new GameObject("Label");
			go.layer = gameObject.layer;
			go.transform.SetParent(transform, false);
			child = go.transform;
		}
		label = child.GetComponent<UILabel>() ?? child.gameObject.AddComponent<UILabel>();
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			// Not while an input's delegates run: a handler that sets the value back does not call itself again.
			if (current == null) Raise(onChange);
		}
	}

	/// <summary>Shown by the label while the value is empty.</summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
			{
				if (selection == this) return;
				if (selection != null) selection.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
				selection = this;
				SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			}
			else if (selection == this)
			{
				selection = null;
				SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>Runs the onSubmit delegates, as pressing Return in the field does.</summary>
	public void Submit()
	{
		if (current != null) return;
		Raise(onSubmit);
	}

	private void Raise(List<EventDelegate> list)
	{
		var previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = previous;
		}
	}

	/// <summary>Shows the value (starred for a password) in activeTextColor, or the default text in the label's own colour.</summary>
	public void UpdateLabel()
	{
		if (label == null) return;
		if (!mDefaultColorRead)
		{
			mDefaultColor = label.color;
			mDefaultColorRead = true;
		}
		if (string.IsNullOrEmpty(mValue))
		{
			label.text = mDefaultText;
			label.color = mDefaultColor;
			return;
		}
		label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
		label.color = activeTextColor;
	}

	private void OnDisable()
	{
		if (selection == this) selection = null;
	}
}
