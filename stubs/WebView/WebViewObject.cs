// Stands in for the unity-webview plug-in's WebViewObject component: src/ only looks it up, and it loads nothing.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
}
