// Stands in for the Unity engine: GameObject, Component, Behaviour and Transform (a live tree of objects).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_lComp = new List<Component>();
		internal Transform m_tr;
		internal bool m_bActiveSelf = true;
		internal bool m_bAsset;
		internal bool m_bDontDestroy;
		// A blank placeholder (art, a prefab or a scene part that isn't there): it answers a
		// missing child or engine component asked of it with a blank one
		internal bool m_bBlank;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { PlayerLoop.Register(this); }
		internal GameObject(string name, bool asset)
		{
			m_strName = name ?? "";
			m_bAsset = asset;
			m_tr = new Transform();
			m_tr.m_go = this;
			m_lComp.Add(m_tr);
		}

		public Transform transform { get { return m_tr; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_bDestroyed) return false;
				for (Transform t = m_tr; t != null; t = t.m_parent) if (!t.m_go.m_bActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value || m_bDestroyed) return;
			m_bActiveSelf = value;
			if (!m_bAsset) PlayerLoop.RefreshActive(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_go = this;
			m_lComp.Add(c);
			if (m_bBlank && c is MonoBehaviour) FillBlank(c);
			if (!m_bAsset && activeInHierarchy && !PlayerLoop.s_bLoading) PlayerLoop.RefreshActive(this, c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_lComp) if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
			return Blank(type) ? AddBlank(type) : null;
		}
		// A blank's part was there from the start: awake even where the blank is inactive now
		Component AddBlank(Type type)
		{
			Component c = AddComponent(type);
			if (!m_bAsset && c is MonoBehaviour && !PlayerLoop.s_bLoading) PlayerLoop.AwakeNow((MonoBehaviour)c);
			return c;
		}
		internal bool Blank(Type type)
		{
			return m_bBlank && !m_bDestroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
		}
		// A script on a blank: what the inspector would have set on it is blank too, a child named
		// after the field, or blank art for an asset field (values stay as the script leaves them)
		static int s_iFillDepth;
		const int BLANK_ARRAY = 8;
		void FillBlank(Component c)
		{
			if (s_iFillDepth > 2) return;
			s_iFillDepth++;
			try
			{
				for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
					foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					{
						if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (f.GetValue(c) != null && !NullArray(f.GetValue(c)))) continue;
						// each in a blank parent of its own, as a prefab nests them, so code that shows or
						// hides a field's parent doesn't switch the script's own object
						if (f.FieldType == typeof(GameObject)) f.SetValue(c, BlankChild(BlankChild(m_tr, f.Name + "_Parent").m_tr, f.Name));
						else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, BlankChild(BlankChild(m_tr, f.Name + "_Parent").m_tr, f.Name).GetComponent(f.FieldType));
						else if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, Resources.Load(f.Name, f.FieldType));
						else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
						{
							Type e = f.FieldType.GetElementType();
							Array a = Array.CreateInstance(e, f.GetValue(c) is Array aOld ? aOld.Length : BLANK_ARRAY);
							for (int i = 0; i < a.Length; i++)
							{
								GameObject ch = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e) ? BlankChild(m_tr, f.Name + i) : null;
								a.SetValue(ch == null ? Resources.Load(f.Name + i, e) : e == typeof(GameObject) ? (object)ch : ch.GetComponent(e), i);
							}
							f.SetValue(c, a);
						}
					}
			}
			finally { s_iFillDepth--; }
		}

		// An array the script sized itself (new GameObject[3]) is filled at its own size
		static bool NullArray(object v)
		{
			Array a = v as Array;
			if (a == null || a.Length == 0 || !typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return false;
			foreach (object o in a) if (o != null) return false;
			return true;
		}

		internal static GameObject BlankChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name, parent.m_go.m_bAsset) { m_bBlank = true };
			if (!go.m_bAsset) PlayerLoop.Register(go);
			go.m_tr.m_parent = parent;
			parent.m_lChildren.Add(go.m_tr);
			return go;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_lComp) if (!c.m_bDestroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(m_tr, typeof(T), includeInactive, l, true);
			return l.Count > 0 ? l[0] : Blank(typeof(T)) ? (T)(object)AddBlank(typeof(T)) : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(m_tr, typeof(T), includeInactive, l, false);
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_tr; t != null; t = t.m_parent)
			{
				if (!t.m_go.activeInHierarchy) continue;
				Component c = t.m_go.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		static void Collect<T>(Transform t, Type type, bool includeInactive, List<T> l, bool first)
		{
			if (!includeInactive && !t.m_go.activeInHierarchy) return;
			foreach (Component c in t.m_go.m_lComp)
			{
				if (c.m_bDestroyed || !type.IsInstanceOfType(c)) continue;
				l.Add((T)(object)c);
				if (first) return;
			}
			foreach (Transform ch in t.m_lChildren.ToArray())
			{
				Collect(ch, type, includeInactive, l, first);
				if (first && l.Count > 0) return;
			}
		}

		// Active objects by name, or by path "a/b/c" from a root
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in PlayerLoop.Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == path) return go; continue; }
				if (go.m_tr.m_parent != null || go.name != path.Substring(0, slash)) continue;
				Transform t = go.m_tr.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go == null ? null : m_go.m_tr; } }
		public override string name { get { return m_go == null ? m_strName : m_go.name; } set { if (m_go != null) m_go.name = value; else m_strName = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (m_go != null && !m_go.m_bAsset && !m_bDestroyed) PlayerLoop.RefreshActive(m_go, this);
			}
		}
		public bool isActiveAndEnabled { get { return m_bEnabled && m_go != null && m_go.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_lChildren = new List<Transform>();
		internal Vector3 m_vLocalPos;
		internal Quaternion m_qLocalRot = Quaternion.identity;
		internal Vector3 m_vLocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_vLocalPos; } set { m_vLocalPos = value; } }
		public Quaternion localRotation { get { return m_qLocalRot; } set { m_qLocalRot = value; } }
		public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_qLocalRot.eulerAngles; } set { m_qLocalRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_vLocalPos : m_parent.TransformPoint(m_vLocalPos); }
			set { m_vLocalPos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		/// <summary>
		/// rotation, lossyScale, root and SetParent(p, bool) are internal in this stub, though
		/// Unity's Transform has them public, so game code outside this assembly can't call them
		/// here.
		/// </summary>
		internal Quaternion rotation
		{
			get { return m_parent == null ? m_qLocalRot : m_parent.rotation * m_qLocalRot; }
			set { m_qLocalRot = m_parent == null ? value : m_parent.rotation.Inverse() * value; }
		}
		internal Vector3 lossyScale { get { return m_parent == null ? m_vLocalScale : Vector3.Scale(m_parent.lossyScale, m_vLocalScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_qLocalRot * Vector3.Scale(m_vLocalScale, p) + m_vLocalPos;
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null) p = m_parent.InverseTransformPoint(p);
			Vector3 v = m_qLocalRot.Inverse() * (p - m_vLocalPos);
			return new Vector3(Div(v.x, m_vLocalScale.x), Div(v.y, m_vLocalScale.y), Div(v.z, m_vLocalScale.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { m_qLocalRot = m_qLocalRot * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		internal Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scl = lossyScale;
			bool wasActive = m_go.activeInHierarchy;
			if (m_parent != null) m_parent.m_lChildren.Remove(this);
			m_parent = p;
			if (p != null) p.m_lChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_vLocalScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			if (!m_go.m_bAsset && wasActive != m_go.activeInHierarchy) PlayerLoop.RefreshActive(m_go);
		}

		public int childCount { get { return m_lChildren.Count; } }
		/// <summary>
		/// On a non-blank object, an index past the last child throws ArgumentOutOfRangeException
		/// from the list here, where Unity throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index)
		{
			while (m_go.m_bBlank && index >= m_lChildren.Count) GameObject.BlankChild(this, "Child" + m_lChildren.Count);
			return m_lChildren[index];
		}
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform ch in t.m_lChildren) if (!ch.m_bDestroyed && ch.m_go.name == part) { next = ch; break; }
				if (next == null && !t.m_go.m_bBlank) return null;
				if (next == null) next = GameObject.BlankChild(t, part).m_tr;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return m_lChildren.ToArray().GetEnumerator(); }
	}
}
