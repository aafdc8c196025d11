// Stands in for the NGUI toolkit: EventDelegate, a callback or a target's method by name, and lists of them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// In this stub a Parameter only carries a fixed value that Execute passes unchanged, unlike
	/// NGUI, whose Parameter can also name an object and one of its fields to read the argument
	/// from when the delegate is called.
	/// </summary>
	public class Parameter
	{
		public object value;
		public Type expectedType = typeof(void);
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	Parameter[] mParameters;

	// A one-shot delegate is taken off its list once it has been called.
	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	MethodInfo Method
	{
		get
		{
			if (ReferenceEquals(mTarget, null) || string.IsNullOrEmpty(mMethodName)) return null;
			return mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}
	}

	// One slot per argument of the target's method.
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo mi = Method;
				int n = (mi != null) ? mi.GetParameters().Length : 0;
				mParameters = new Parameter[n];
				for (int i = 0; i < n; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	// A callback on a destroyed object, or a method that is missing, is not called.
	bool isValid
	{
		get
		{
			if (mCallback != null)
			{
				UnityEngine.Object o = mCallback.Target as UnityEngine.Object;
				return ReferenceEquals(o, null) || o != null;
			}
			return mTarget != null && Method != null;
		}
	}

	public bool Execute()
	{
		if (!isValid) return false;
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		Parameter[] ps = parameters;
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = (ps[i] != null) ? ps[i].value : null;
		Method.Invoke(mTarget, args);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return false;
		if (obj is Callback)
			return mCallback != null && mCallback.Equals(obj);
		EventDelegate del = obj as EventDelegate;
		if (del == null) return false;
		if (mCallback != null || del.mCallback != null) return mCallback != null && mCallback.Equals(del.mCallback);
		return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
	}

	public override int GetHashCode() { return 0; }

	// Calls each delegate in turn; the list may change during the calls.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del == null) continue;
			del.Execute();
			if (del.oneShot && i < list.Count && list[i] == del) list.RemoveAt(i--);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
