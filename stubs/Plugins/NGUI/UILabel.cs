// Part of the NGUI stand-in: a widget showing text, sized from an estimate of the printed text.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeHeight,
		ResizeFreely,
	}

	public enum Modifier
	{
		None,
		ToUppercase,
		ToLowercase,
		Custom,
	}

	public delegate string ModifierFunc(string s);

	private string mText = "";
	private int mFontSize = 16;
	private Overflow mOverflow = Overflow.ShrinkContent;
	private NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	private UIFont mFont;
	private Font mTrueTypeFont;
	private int mMaxLineCount;
	private Modifier mModifier = Modifier.None;

	public Color gradientTop = Color.white;

	/// <summary>With Modifier.Custom, turns the text into the text shown.</summary>
	public ModifierFunc customModifier;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			MarkAsChanged();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			if (mFontSize == value) return;
			mFontSize = value;
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			if (mOverflow == value) return;
			mOverflow = value;
			MarkAsChanged();
		}
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set
		{
			if (mAlignment == value) return;
			mAlignment = value;
			Invalidate(false);
		}
	}

	/// <summary>The font drawn with: a bitmap UIFont or a TrueType Font.</summary>
	public Object ambigiousFont
	{
		get { return mFont != null ? (Object)mFont : mTrueTypeFont; }
		set
		{
			mFont = value as UIFont;
			mTrueTypeFont = mFont == null ? value as Font : null;
			MarkAsChanged();
		}
	}

	/// <summary>Whether the text may wrap over several lines (maxLineCount != 1).</summary>
	public bool multiLine
	{
		get { return mMaxLineCount != 1; }
		set
		{
			if (multiLine == value) return;
			mMaxLineCount = value ? 0 : 1;
			MarkAsChanged();
		}
	}

	/// <summary>The most lines shown; 0 for no limit.</summary>
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set
		{
			if (mMaxLineCount == value) return;
			mMaxLineCount = Mathf.Max(value, 0);
			MarkAsChanged();
		}
	}

	public Modifier modifier
	{
		get { return mModifier; }
		set
		{
			if (mModifier == value) return;
			mModifier = value;
			MarkAsChanged();
		}
	}

	/// <summary>The text as shown, after the modifier.</summary>
	public string processedText
	{
		get
		{
			switch (mModifier)
			{
				case Modifier.ToUppercase: return mText.ToUpperInvariant();
				case Modifier.ToLowercase: return mText.ToLowerInvariant();
				case Modifier.Custom: return customModifier != null ? customModifier(mText) : mText;
				default: return mText;
			}
		}
	}

	/// <summary>
	/// The size of the printed text. No glyphs are drawn here, so it is estimated: each character
	/// half the font size wide, each line the font size high, lines wrapped at the width unless
	/// the label resizes freely, and at most maxLineCount lines.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			var charWidth = mFontSize * 0.5f;
			var lines = processedText.Split('\n');
			var wrapAt = mOverflow == Overflow.ResizeFreely || charWidth <= 0f
				? int.MaxValue
				: Mathf.Max(1, Mathf.FloorToInt(mWidth / charWidth));
			var lineCount = 0;
			var longest = 0;
			foreach (var line in lines)
			{
				var length = line.Length;
				lineCount += length <= wrapAt ? 1 : (length - 1) / wrapAt + 1;
				longest = Mathf.Max(longest, Mathf.Min(length, wrapAt));
			}
			if (mMaxLineCount > 0) lineCount = Mathf.Min(lineCount, mMaxLineCount);
			return new Vector2(longest * charWidth, lineCount * mFontSize);
		}
	}

	/// <summary>Sizes the widget to its printed text.</summary>
	public void AssumeNaturalSize()
	{
		var size = printedSize;
		SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
	}

	/// <summary>A text change resizes the widget as its overflow method says.</summary>
	private void MarkAsChanged()
	{
		if (mOverflow == Overflow.ResizeFreely)
		{
			AssumeNaturalSize();
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			SetDimensions(mWidth, Mathf.CeilToInt(printedSize.y));
		}
		Invalidate(false);
	}
}
