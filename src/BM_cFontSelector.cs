/*
 * Keeps a static list of enabled labels so that each can reapply the app controller's font atlas,
 * except labels using a TrueType font.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BM_cFontSelector : MonoBehaviour
{
	public static List<BM_cFontSelector> lFontSelect = new List<BM_cFontSelector>();
	UILabel label;
	
	void
	OnDisable()
	{
		lFontSelect.Remove(this);
	}
	
	void
	OnEnable()
	{	
		lFontSelect.Add(this);
		
		label = GetComponent<UILabel>();
		
		SetFontByLang();
	}
	
	public
	void
	SetFontByLang()
	{
		if (label == null)
		{
			return;
		}
		
		if (label.trueTypeFont!=null)
		{
			return;
		}
		
		
		if (MonoSingleton<BM_cAppController>.Instance.fontAtlas.spriteName.CompareTo("qwer_0") != 0)
		{
			label.bitmapFont = MonoSingleton<BM_cAppController>.Instance.fontAtlas;
		}
		
		// Reassigning the text and marking the label dirty make it rebuild with the new font.
		label.text = label.text;
		label.SetDirty();
	}
}
