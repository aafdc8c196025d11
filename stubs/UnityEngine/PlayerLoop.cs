// Stands in for the Unity engine: the player loop (messages, coroutines, Invoke timers, destroy queue, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		const int WAIT_FRAME = 0, WAIT_SECONDS = 1, WAIT_EOF = 2, WAIT_ON = 3, WAIT_DONE = 4;

		class Inv { public MonoBehaviour mb; public string name; public float time; public int frame; public bool dead; }

		static List<GameObject> s_lObjects = new List<GameObject>();
		static List<MonoBehaviour> s_lBehaviours = new List<MonoBehaviour>();
		static List<Coroutine> s_lCo = new List<Coroutine>();
		static List<Inv> s_lInv = new List<Inv>();
		static List<Object> s_lDestroy = new List<Object>();
		static List<KeyValuePair<Object, float>> s_lDelayed = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static string s_strScene = "";
		internal static string s_strPendingScene;
		internal static List<AsyncOperation> s_lPendingOps = new List<AsyncOperation>();
		// While a scene's roots are being made, their behaviours wait to awake (StandIn.LoadRoots)
		internal static bool s_bLoading;

		// ---- objects ----
		internal static void Register(GameObject go)
		{
			if (go.m_bAsset) return;
			s_lObjects.Add(go);
			foreach (Transform ch in go.m_tr.m_lChildren) Register(ch.m_go);
		}

		internal static List<GameObject> Objects()
		{
			s_lObjects.RemoveAll(g => g.m_bDestroyed);
			return new List<GameObject>(s_lObjects);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_lComp.ToArray()) if (!c.m_bDestroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void AwakeNow(MonoBehaviour mb)
		{
			if (mb.m_bAwoken || mb.m_bDestroyed) return;
			mb.m_bAwoken = true;
			s_lBehaviours.Add(mb);
			Call(mb, "Awake", null, false);
		}

		// Awake, OnEnable and OnDisable for the behaviours under go (or just one) after a change of state
		internal static void RefreshActive(GameObject go, Component only = null)
		{
			if (go.m_bAsset) return;
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			if (only != null) { if (only is MonoBehaviour) l.Add((MonoBehaviour)only); }
			else CollectBehaviours(go.m_tr, l);
			foreach (MonoBehaviour mb in l)
			{
				if (mb.m_bDestroyed) continue;
				bool act = mb.m_go.activeInHierarchy;
				if (act && !mb.m_bAwoken)
				{
					mb.m_bAwoken = true;
					s_lBehaviours.Add(mb);
					Call(mb, "Awake", null, false);
					act = mb.m_go.activeInHierarchy;
				}
				if (mb.m_bDestroyed) continue;
				bool should = act && mb.m_bEnabled;
				if (should && !mb.m_bOnEnabled) { mb.m_bOnEnabled = true; Call(mb, "OnEnable", null, false); }
				else if (!should && mb.m_bOnEnabled) { mb.m_bOnEnabled = false; Call(mb, "OnDisable", null, false); }
				if (!mb.m_go.activeInHierarchy) StopCoroutines(mb, c => true);
			}
		}

		static void CollectBehaviours(Transform t, List<MonoBehaviour> l)
		{
			foreach (Component c in t.m_go.m_lComp.ToArray()) if (c is MonoBehaviour && !c.m_bDestroyed) l.Add((MonoBehaviour)c);
			foreach (Transform ch in t.m_lChildren.ToArray()) CollectBehaviours(ch, l);
		}

		// ---- destroying ----
		internal static void QueueDestroy(Object o)
		{
			if (!Object.IsNull(o) && !s_lDestroy.Contains(o)) s_lDestroy.Add(o);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (t <= 0f) QueueDestroy(o);
			else if (!Object.IsNull(o)) s_lDelayed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
			if (o is GameObject)
			{
				GameObject go = (GameObject)o;
				List<MonoBehaviour> l = new List<MonoBehaviour>();
				CollectBehaviours(go.m_tr, l);
				foreach (MonoBehaviour mb in l)
					if (mb.m_bOnEnabled && !mb.m_bDestroyed) { mb.m_bOnEnabled = false; Call(mb, "OnDisable", null, false); }
				foreach (MonoBehaviour mb in l)
					if (mb.m_bAwoken && !mb.m_bDestroyed) Call(mb, "OnDestroy", null, false);
				if (go.m_tr.m_parent != null) go.m_tr.m_parent.m_lChildren.Remove(go.m_tr);
				MarkDestroyed(go);
				return;
			}
			if (o is Component)
			{
				Component c = (Component)o;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_bOnEnabled) { mb.m_bOnEnabled = false; Call(mb, "OnDisable", null, false); }
					if (mb.m_bAwoken) Call(mb, "OnDestroy", null, false);
					Forget(mb);
				}
				c.m_bDestroyed = true;
				if (c.m_go != null) c.m_go.m_lComp.Remove(c);
				return;
			}
			o.m_bDestroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_bDestroyed = true;
			foreach (Component c in go.m_lComp)
			{
				c.m_bDestroyed = true;
				if (c is MonoBehaviour) Forget((MonoBehaviour)c);
			}
			foreach (Transform ch in go.m_tr.m_lChildren.ToArray()) MarkDestroyed(ch.m_go);
		}

		static void Forget(MonoBehaviour mb)
		{
			mb.m_bOnEnabled = false;
			s_lBehaviours.Remove(mb);
			StopCoroutines(mb, c => true);
			CancelInvoke(mb, null);
		}

		// ---- messages by name, on any access level ----
		static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] a;
			if (s_methods.TryGetValue(key, out a)) return a;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
			a = l.ToArray();
			s_methods[key] = a;
			return a;
		}

		// Calls the method, returning whether one was found
		internal static bool Call(Component target, string name, object arg, bool withArg)
		{
			bool found;
			Invoke(target, name, arg, withArg, out found);
			return found;
		}

		internal static object Invoke(Component target, string name, object arg, bool withArg)
		{
			bool found;
			object r = Invoke(target, name, arg, withArg || arg != null, out found);
			if (!found) Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " but it does not exist.");
			return r;
		}

		static object Invoke(Component target, string name, object arg, bool withArg, out bool found)
		{
			found = false;
			MethodInfo pick = null;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (withArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
				if (ps.Length == 0 && pick == null) pick = m;
			}
			if (pick == null) return null;
			found = true;
			try
			{
				object r = pick.Invoke(target, pick.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (r is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable") && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.m_go == null || !mb.m_go.activeInHierarchy || mb.m_bDestroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = mb, m_routine = routine };
			s_lCo.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				if (co.m_bDone) return;
				bool more;
				try { more = co.m_routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; }
				if (co.m_bDone) return;
				if (!more) { Finish(co); return; }
				object y = co.m_routine.Current;
				co.m_iYieldFrame = Time.s_iFrame;
				co.m_waitOn = y;
				if (y is WaitForSeconds) { co.m_iWait = WAIT_SECONDS; co.m_fResume = Time.time + ((WaitForSeconds)y).m_fSeconds; }
				else if (y is WaitForEndOfFrame) co.m_iWait = WAIT_EOF;
				else if (y is IEnumerator || y is Coroutine)
				{
					Coroutine child = y as Coroutine ?? StartCoroutine(co.m_owner, (IEnumerator)y);
					co.m_waitOn = child;
					co.m_iWait = child == null ? WAIT_FRAME : WAIT_ON;
					if (child != null && child.m_bDone) continue;
				}
				else if (y is AsyncOperation || y is WWW) co.m_iWait = WAIT_DONE;
				else co.m_iWait = WAIT_FRAME;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_bDone = true;
			s_lCo.Remove(co);
			foreach (Coroutine w in s_lCo.ToArray())
				if (w.m_iWait == WAIT_ON && w.m_waitOn == co && !w.m_bDone) Step(w);
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_lCo.ToArray())
				if (c.m_owner == (object)mb && match(c)) { c.m_bDone = true; s_lCo.Remove(c); }
		}

		static bool IsDone(object o) { return o is WWW ? ((WWW)o).isDone : ((AsyncOperation)o).isDone; }

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_lCo.ToArray())
			{
				if (c.m_bDone) continue;
				if (endOfFrame)
				{
					if (c.m_iWait == WAIT_EOF && c.m_iYieldFrame <= Time.s_iFrame) Step(c);
					continue;
				}
				if (c.m_iYieldFrame >= Time.s_iFrame) continue;
				if (c.m_iWait == WAIT_FRAME || (c.m_iWait == WAIT_SECONDS && Time.time >= c.m_fResume) || (c.m_iWait == WAIT_DONE && IsDone(c.m_waitOn)))
					Step(c);
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			s_lInv.Add(new Inv { mb = mb, name = name, time = Time.time + time, frame = Time.s_iFrame });
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (Inv i in s_lInv) if (!i.dead && i.mb == (object)mb && (name == null || i.name == name)) return true;
			return false;
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (Inv i in s_lInv) if (i.mb == (object)mb && (name == null || i.name == name)) i.dead = true;
			s_lInv.RemoveAll(i => i.dead);
		}

		static void RunInvokes()
		{
			foreach (Inv i in s_lInv.ToArray())
			{
				if (i.dead || i.frame >= Time.s_iFrame || Time.time < i.time) continue;
				if (i.mb.m_bDestroyed) { i.dead = true; continue; }
				i.dead = true;
				Invoke(i.mb, i.name, null, false);
			}
			s_lInv.RemoveAll(i => i.dead);
		}

		// ---- the frame ----
		internal static void RunFrame()
		{
			// Game time grows by deltaTime (1/30 s times timeScale) and the real-time clock by
			// 1/30 s on each call, whatever time really passed, unlike Unity, which measures the
			// elapsed time.
			Time.s_iFrame++;
			Time.s_dTime += Time.deltaTime;
			Time.s_dReal += Time.STEP;
			Input.s_bWasHeld = Input.s_bHeld;
			Input.s_bHeld = StandIn.Pressed;
			Input.s_v3Pos = StandIn.Pointer;
			Input.s_eKeyUp = StandIn.KeyReleased;
			StandIn.KeyReleased = KeyCode.None;

			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
				if (mb.m_bOnEnabled && !mb.m_bStarted && !mb.m_bDestroyed) { mb.m_bStarted = true; Call(mb, "Start", null, false); }
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
				if (mb.m_bOnEnabled && mb.m_bStarted && !mb.m_bDestroyed) Call(mb, "Update", null, false);
			RunCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
				if (mb.m_bOnEnabled && mb.m_bStarted && !mb.m_bDestroyed) Call(mb, "LateUpdate", null, false);
			RunCoroutines(true);

			if (s_strPendingScene != null) LoadPendingScene();
			foreach (KeyValuePair<Object, float> kv in s_lDelayed.ToArray())
				if (Time.time >= kv.Value) { s_lDelayed.Remove(kv); QueueDestroy(kv.Key); }
			while (s_lDestroy.Count > 0)
			{
				Object[] a = s_lDestroy.ToArray();
				s_lDestroy.Clear();
				foreach (Object o in a) DestroyNow(o);
			}
		}

		static void LoadPendingScene()
		{
			string name = s_strPendingScene;
			s_strPendingScene = null;
			foreach (GameObject go in Objects())
				if (go.m_tr.m_parent == null && !go.m_bDontDestroy) DestroyNow(go);
			s_strScene = name;
			Console.WriteLine("[scene] " + name);
			if (StandIn.SceneLoaded != null) StandIn.SceneLoaded(name);
			foreach (AsyncOperation op in s_lPendingOps) op.m_bDone = true;
			s_lPendingOps.Clear();
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour mb in s_lBehaviours.ToArray())
				if (!mb.m_bDestroyed) Call(mb, "OnApplicationQuit", null, false);
			StandIn.Quit = true;
		}

		internal static void Reset()
		{
			foreach (GameObject go in Objects()) if (go.m_tr.m_parent == null) DestroyNow(go);
			s_lObjects.Clear(); s_lBehaviours.Clear(); s_lCo.Clear(); s_lInv.Clear(); s_lDestroy.Clear(); s_lDelayed.Clear();
			s_strScene = ""; s_strPendingScene = null; s_lPendingOps.Clear();
			Time.s_iFrame = 0; Time.s_dTime = 0; Time.s_dReal = 0; Time.timeScale = 1f;
			StandIn.Pointer = Vector3.zero; StandIn.Pressed = Input.s_bHeld = Input.s_bWasHeld = StandIn.Quit = false;
			StandIn.KeyReleased = Input.s_eKeyUp = KeyCode.None;
			Random.s_rnd = new System.Random(Random.DEFAULT_SEED);
			Resources.s_cache.Clear();
		}
	}
}
