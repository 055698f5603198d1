// Stand-in for NGUI (UI toolkit): EventDelegate calls a callback, or a method by name on a target. Not the real library; see README.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;
	MonoBehaviour target;
	string methodName;

	public EventDelegate() { }
	public EventDelegate(Callback call) { callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public bool isValid { get { return callback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }

	public bool Execute()
	{
		if (callback != null)
		{
			callback();
			return true;
		}
		if (target != null && !string.IsNullOrEmpty(methodName))
		{
			MethodInfo method = FindMethod(target.GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
				return false;
			}
			method.Invoke(target, null);
			return true;
		}
		return false;
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			// Only parameterless methods are found here, while NGUI's EventDelegate can also call
			// a method with parameters that it binds.
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) return m;
		}
		return null;
	}

	bool SameAs(EventDelegate other)
	{
		if (other == null) return false;
		if (callback != null) return callback == other.callback;
		return target == other.target && methodName == other.methodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, so a delegate may change the list while it runs.
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			try { d.Execute(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate(callback);
		Add(list, d);
		return d;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.SameAs(ev)) return;
		list.Add(ev);
	}

	public static void Set(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return;
		list.Clear();
		if (ev != null) list.Add(ev);
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate(callback);
		Set(list, d);
		return d;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].SameAs(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
