// Stand-in for NGUI's EventDelegate: a callback, or a target script and method name, run from lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>The script whose method is called (also set for a callback on a script).</summary>
	public MonoBehaviour target;
	/// <summary>The method's name; any visibility, found on the target's type or a base type.</summary>
	public string methodName;
	/// <summary>Arguments for the method: ints, floats, strings, bools or UnityEngine.Object values.</summary>
	public object[] parameters;

	[SerializeField] bool mOneShot;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		if (call != null)
		{
			target = call.Target as MonoBehaviour;
			if (!ReferenceEquals(target, null)) methodName = call.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>A one-shot delegate is removed from its list after it has run.</summary>
	public bool oneShot
	{
		get { return mOneShot; }
		set { mOneShot = value; }
	}

	// A Unity object that was destroyed: still referenced, but equal to null.
	static bool IsDestroyed(object o)
	{
		UnityEngine.Object uo = o as UnityEngine.Object;
		return !ReferenceEquals(uo, null) && uo == null;
	}

	/// <summary>Calls the delegate; false when there was nothing (alive) to call.</summary>
	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			if (IsDestroyed(mCachedCallback.Target)) return false;
			mCachedCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;

		object[] args = parameters ?? new object[0];
		MethodInfo method = FindMethod(target.GetType(), methodName, args.Length);
		if (method == null)
		{
			Debug.LogError("EventDelegate: no method " + target.GetType().Name + "." + methodName + " taking " + args.Length + " argument(s)");
			return false;
		}
		ParameterInfo[] pars = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], pars[i].ParameterType);
		try
		{
			method.Invoke(target, values);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	static MethodInfo FindMethod(Type type, string name, int argCount)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == name && m.GetParameters().Length == argCount) return m;
		}
		return null;
	}

	static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value)) return value;
		if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		return value;
	}

	public override bool Equals(object obj)
	{
		Callback cb = obj as Callback;
		if (cb != null)
		{
			if (mCachedCallback != null) return mCachedCallback.Equals(cb);
			return !ReferenceEquals(target, null) && ReferenceEquals(cb.Target, target) && cb.Method.Name == methodName;
		}
		EventDelegate ed = obj as EventDelegate;
		if (ed == null) return false;
		if (ReferenceEquals(ed, this)) return true;
		if (mCachedCallback != null && ed.mCachedCallback != null) return mCachedCallback.Equals(ed.mCachedCallback);
		return !ReferenceEquals(target, null) && ReferenceEquals(target, ed.target) && methodName == ed.methodName;
	}

	public override int GetHashCode()
	{
		if (!ReferenceEquals(target, null))
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(target) ^ (methodName ?? "").GetHashCode();
		return mCachedCallback != null ? mCachedCallback.GetHashCode() : 0;
	}

	/// <summary>Runs every entry in order, also those added while it runs; one-shot entries are removed after running.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del == null) continue;
			del.Execute();
			if (!del.oneShot) continue;
			int at = list.FindIndex(e => ReferenceEquals(e, del));
			if (at < 0) continue;
			list.RemoveAt(at);
			if (at <= i) i--;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>Adds callback unless an entry already matches it, in which case that entry is returned.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			Debug.LogWarning("EventDelegate.Add: the list is null");
			return null;
		}
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate existing = list[i];
			if (existing != null && existing.Equals(callback)) return existing;
		}
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	/// <summary>Adds ed itself unless an entry already matches it, in which case that entry is returned.</summary>
	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ed)
	{
		if (list == null)
		{
			Debug.LogWarning("EventDelegate.Add: the list is null");
			return null;
		}
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate existing = list[i];
			if (existing != null && existing.Equals(ed)) return existing;
		}
		list.Add(ed);
		return ed;
	}

	/// <summary>Removes the first entry matching callback; true if one was removed.</summary>
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate existing = list[i];
			if (existing != null && existing.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
