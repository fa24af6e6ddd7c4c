// Part of the NGUI stand-in: a widget drawing one named sprite of an atlas.
public class UISprite : UIBasicSprite
{
	private UIAtlas mAtlas;
	private string mSpriteName;

	/// <summary>
	/// The atlas; a sprite given none (art is not shipped) draws from one shared empty atlas,
	/// where no sprite name is found.
	/// </summary>
	public UIAtlas atlas
	{
		get
		{
			if (mAtlas == null) mAtlas = UIAtlas.Empty;
			return mAtlas;
		}
		set
		{
			if (mAtlas == value) return;
			mAtlas = value;
			Invalidate(false);
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value) return;
			mSpriteName = value;
			Invalidate(false);
		}
	}

	/// <summary>
	/// The atlas entry for spriteName, or null; on the shared empty atlas, a blank sprite of that
	/// name (no borders) stands for any sprite.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		if (atlas == UIAtlas.Empty) return new UISpriteData { name = mSpriteName };
		return atlas.GetSprite(mSpriteName);
	}
}
