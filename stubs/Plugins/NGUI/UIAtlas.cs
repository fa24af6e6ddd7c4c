// Part of the NGUI stand-in: a set of named sprites on one texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	private static UIAtlas sEmpty;

	private List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The atlas with no sprites that stands for art that is not shipped.</summary>
	internal static UIAtlas Empty
	{
		get
		{
			if (sEmpty == null) sEmpty = new GameObject("Empty Atlas").AddComponent<UIAtlas>();
			return sEmpty;
		}
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var sprite in spriteList)
			if (sprite != null && sprite.name == name) return sprite;
		return null;
	}
}
