// Stands in for the NGUI toolkit: panels, the UI root, scroll views, grids, and the springs that move them.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public int sortingOrder;
	public float alpha = 1f;
	// Clip area: x, y the centre, z, w the width and height.
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	// Asks for the panel to be drawn again; nothing is drawn here.
	public void SetDirty() { }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
}

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	bool mStartSet;
	Vector3 mStartPos;

	protected virtual void Awake() { StartPos(); }

	Vector3 StartPos()
	{
		if (!mStartSet) { mStartSet = true; mStartPos = transform.localPosition; }
		return mStartPos;
	}

	public UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			return (p != null) ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	// Box of the widgets under the scroll view, in its own space.
	public Bounds bounds
	{
		get
		{
			bool bAny = false;
			Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				Vector3 pos = Vector3.zero;
				for (Transform t = w.transform; t != null && t != transform; t = t.parent) pos += t.localPosition;
				int px = (int)w.pivot % 3, py = (int)w.pivot / 3;
				float x0 = pos.x - w.width * px * 0.5f, y1 = pos.y + w.height * py * 0.5f;
				Vector3 a = new Vector3(x0, y1 - w.height, 0f), b = new Vector3(x0 + w.width, y1, 0f);
				if (!bAny) { vMin = a; vMax = b; bAny = true; continue; }
				vMin = new Vector3(Mathf.Min(vMin.x, a.x), Mathf.Min(vMin.y, a.y), 0f);
				vMax = new Vector3(Mathf.Max(vMax.x, b.x), Mathf.Max(vMax.y, b.y), 0f);
			}
			return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
		}
	}

	// How far the content can move: its size beyond the clip area.
	Vector2 Range()
	{
		Vector3 size = bounds.size;
		Vector4 clip = panel.baseClipRegion;
		return new Vector2(Mathf.Max(0f, size.x - clip.z), Mathf.Max(0f, size.y - clip.w));
	}

	// Back to the first place, scroll bars at the start.
	public void ResetPosition()
	{
		transform.localPosition = StartPos();
		UpdateScrollbars();
	}

	// Moves the content to where the scroll bars point.
	public void UpdatePosition()
	{
		Vector2 range = Range();
		Vector3 pos = StartPos();
		if (horizontalScrollBar != null) pos.x -= horizontalScrollBar.value * range.x;
		if (verticalScrollBar != null) pos.y += verticalScrollBar.value * range.y;
		transform.localPosition = pos;
	}

	// Sets the scroll bars from where the content is.
	public void UpdateScrollbars()
	{
		Vector2 range = Range();
		Vector3 off = transform.localPosition - StartPos();
		if (horizontalScrollBar != null) horizontalScrollBar.value = (range.x > 0f) ? -off.x / range.x : 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = (range.y > 0f) ? off.y / range.y : 0f;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Asks for a reposition on the next frame.
	public bool repositionNow { set { if (value) enabled = true; } }

	// Lays the children out once, after being enabled, as NGUI does.
	void Update()
	{
		Reposition();
		enabled = false;
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
		return list;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Place(list);
		return true;
	}

	public void Reposition() { Place(GetChildList()); }

	// Cell i goes to column i % maxPerLine and row i / maxPerLine (a single line when maxPerLine is 0).
	void Place(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int along = (maxPerLine > 0) ? i % maxPerLine : i, across = (maxPerLine > 0) ? i / maxPerLine : 0;
			int x = (arrangement == Arrangement.Horizontal) ? along : across, y = (arrangement == Arrangement.Horizontal) ? across : along;
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
		}
	}
}

// Moves a scroll view's content to a target, a little each frame, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	Vector3 target = Vector3.zero;
	float strength = 10f;
	public OnFinished onFinished;
	// The move asked for by the last Begin: target less the place it started from.
	public Vector3 v3Diff = Vector3.zero;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		pos = pos + (target - pos) * t;
		if ((target - pos).magnitude < 1f)
		{
			transform.localPosition = target;
			enabled = false;
			if (onFinished != null) onFinished();
		}
		else transform.localPosition = pos;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.v3Diff = pos - go.transform.localPosition;
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

// Moves an object to a target position, a little each frame.
public class SpringPosition : MonoBehaviour
{
	Vector3 target = Vector3.zero;
	float strength = 10f;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		pos = pos + (target - pos) * t;
		if ((target - pos).magnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
		else transform.localPosition = pos;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
