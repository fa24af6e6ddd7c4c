// Part of the NGUI stand-in: a button; a click (the OnClick message) runs its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	private string mNormalSprite;
	private bool mNormalSpriteRead;

	/// <summary>The sprite shown in the normal state: the target sprite's name when first asked.</summary>
	public string normalSprite
	{
		get
		{
			ReadNormalSprite();
			return mNormalSprite;
		}
		set
		{
			mNormalSpriteRead = true;
			mNormalSprite = value;
			var sprite = targetWidget as UISprite;
			if (sprite != null && mState == State.Normal) sprite.spriteName = value;
		}
	}

	public override void SetState(State state, bool instant)
	{
		ReadNormalSprite();
		base.SetState(state, instant);
		var sprite = targetWidget as UISprite;
		if (sprite != null && state == State.Normal && mNormalSprite != null) sprite.spriteName = mNormalSprite;
	}

	protected virtual void OnClick()
	{
		if (current != null || !enabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}

	private void ReadNormalSprite()
	{
		if (mNormalSpriteRead) return;
		mNormalSpriteRead = true;
		var sprite = targetWidget as UISprite;
		if (sprite != null) mNormalSprite = sprite.spriteName;
	}
}
