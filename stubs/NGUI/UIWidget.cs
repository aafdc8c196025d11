// Stands in for the NGUI toolkit: widgets (UIWidget, UIBasicSprite, UISprite, UI2DSprite, UITexture, UILabel) that keep what is set on them.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// Sizes the widget to its art; art of no size leaves the widget as it is.
	public virtual void MakePixelPerfect() { }

	protected void SetSize(float w, float h)
	{
		if (w > 0f && h > 0f) { width = Mathf.RoundToInt(w); height = Mathf.RoundToInt(h); }
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;

	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName = "";

	public override void MakePixelPerfect()
	{
		if (atlas == null || string.IsNullOrEmpty(spriteName)) return;
		UISpriteData sd = atlas.GetSprite(spriteName);
		SetSize(sd.width, sd.height);
	}

	// Fits a BoxCollider on the sprite to the sprite's size.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(width, height, box.size.z);
	}
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;

	public override void MakePixelPerfect()
	{
		if (sprite2D != null) SetSize(sprite2D.rect.width, sprite2D.rect.height);
	}
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) SetSize(mainTexture.width, mainTexture.height);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public int spacingY;
	public UIFont bitmapFont;
	public Font trueTypeFont;

	// Size the text takes: half the font size per character, lines broken at '\n' and wrapped at the widget's width.
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(text)) return Vector2.zero;
			float fChar = fontSize * 0.5f, fMaxW = 0f;
			int iLines = 0;
			foreach (string strLine in text.Split('\n'))
			{
				float w = strLine.Length * fChar;
				int n = (width > 0 && w > width) ? (int)Math.Ceiling(w / width) : 1;
				iLines += n;
				fMaxW = Mathf.Max(fMaxW, n > 1 ? width : w);
			}
			return new Vector2(fMaxW, iLines * fontSize + (iLines - 1) * spacingY);
		}
	}

	// Asks for the label to be drawn again; nothing is drawn here.
	public void SetDirty() { }
}
