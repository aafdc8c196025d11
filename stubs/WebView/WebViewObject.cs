// Stands in for the unity-webview plug-in's WebViewObject component: it keeps the page's address,
// margins and visibility that it is given, and loads nothing.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url;
	public int[] Margins = new int[4];
	public bool Visible;

	public void Init()
	{
	}

	public void LoadURL(string url)
	{
		Url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Margins = new[] { left, top, right, bottom };
	}

	public void SetVisible(bool visible)
	{
		Visible = visible;
	}
}
