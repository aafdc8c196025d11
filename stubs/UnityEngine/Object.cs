// Stands in for the Unity engine: Object (null after Destroy, Instantiate copying a tree, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		internal string m_strName = "";

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_bDestroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { PlayerLoop.QueueDestroy(obj); }
		public static void Destroy(Object obj, float t) { PlayerLoop.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// Marks the root of the target's hierarchy, so a child keeps its whole tree across
			// scene loads; Unity applies DontDestroyOnLoad only to root objects and warns for a
			// child.
			if (!IsNull(go)) go.transform.root.gameObject.m_bDontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component)
			{
				Component c = (Component)original;
				GameObject copy = Cloner.Clone(c.gameObject);
				int idx = c.gameObject.m_lComp.IndexOf(c);
				return copy.m_lComp[idx];
			}
			if (original is GameObject) return Cloner.Clone((GameObject)original);
			// Any other object gets a shallow memberwise copy here, while Unity copies it through
			// its serializer.
			Object o = (Object)original.MemberwiseClone();
			o.m_strName = original.name + "(Clone)";
			return o;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in PlayerLoop.FindAll(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (Object o in PlayerLoop.FindAll(typeof(T))) l.Add((T)o);
			return l.ToArray();
		}
	}

	// Copies a GameObject tree: engine components field by field, scripts by their public and
	// [SerializeField] fields; references to objects inside the copied tree point at the copies.
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, null, map);
			root.m_strName = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Value is Component && !(kv.Value is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			PlayerLoop.Register(root);
			if (root.activeInHierarchy) PlayerLoop.RefreshActive(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag; go.layer = src.layer; go.m_bActiveSelf = src.m_bActiveSelf; go.m_bBlank = src.m_bBlank;
			map[src] = go;
			Transform st = src.transform, tt = go.transform;
			map[st] = tt;
			// Local position, rotation and scale are copied unchanged, so a copy of a child
			// object, which gets no parent, takes the child's local values as its world ones;
			// Unity keeps the original's world position and rotation.
			tt.m_vLocalPos = st.m_vLocalPos; tt.m_qLocalRot = st.m_qLocalRot; tt.m_vLocalScale = st.m_vLocalScale;
			if (parent != null) { tt.m_parent = parent; parent.m_lChildren.Add(tt); }
			foreach (Component c in src.m_lComp)
			{
				if (c is Transform || c.m_bDestroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = go;
				go.m_lComp.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.m_lChildren) CopyTree(ch.gameObject, tt, map);
			return go;
		}

		static readonly HashSet<string> s_skip = new HashSet<string> { "m_go", "m_bDestroyed", "m_bAwoken", "m_bOnEnabled", "m_bStarted" };
		static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Fields of stand-in components are all copied; a script's fields as Unity serializes them
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_bEnabled = ((Behaviour)src).m_bEnabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (s_skip.Contains(f.Name) || f.IsInitOnly || f.IsLiteral) continue;
					if (!stub && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serialized(f.FieldType))) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, 0));
				}
			}
			dst.m_strName = src.m_strName;
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}

		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsArray
				&& !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
		}

		// A copy as Unity's serializer makes it: arrays, lists and serializable objects are copied
		// deeply, references to objects inside the copied tree point at the copies
		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object o;
				return map.TryGetValue((Object)v, out o) ? o : v;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
			if (v is Array)
			{
				Array n = (Array)((Array)v).Clone();
				if (n.Rank == 1) for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Remap(e, map, depth + 1));
				return l;
			}
			if (t.Assembly == typeof(object).Assembly || !Element(t) || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
			object c = s_clone.Invoke(v, null);
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) f.SetValue(c, Remap(f.GetValue(v), map, depth + 1));
			return c;
		}
	}
}
