using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts the current language's text atlas (BM_cAppController.textAtlas) on this object's sprite.
/// Selectors join the list on enable and leave it on disable, as BM_cFontSelector does.
/// </summary>
public class BM_cAtlasSelector : MonoBehaviour
{
	public static List<BM_cAtlasSelector> lAtlasSelect = new List<BM_cAtlasSelector>();
	UISprite sprite;

	void
	OnDisable()
	{
		lAtlasSelect.Remove(this);
	}

	void
	OnEnable()
	{
		lAtlasSelect.Add(this);

		sprite = GetComponent<UISprite>();

		SetSpriteByLang();
	}

	public
	void
	SetSpriteByLang()
	{
		if (sprite == null)
		{
			return;
		}

		sprite.atlas = MonoSingleton<BM_cAppController>.Instance.textAtlas;
	}
}
