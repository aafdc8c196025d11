// Stands in for the NGUI toolkit: atlases, their sprite data, and bitmap fonts.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	List<UISpriteData> mSprites = new List<UISpriteData>();

	// The atlas art is not loaded, so a sprite asked for is a blank entry of that name, kept once made.
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in mSprites)
			if (sd.name == name) return sd;
		UISpriteData sdNew = new UISpriteData();
		sdNew.name = name;
		mSprites.Add(sdNew);
		return sdNew;
	}
}

public class UIFont : MonoBehaviour
{
	public string spriteName = "";
}
