// Stand-in for the Unity engine (UnityEngine): the player loop's inner parts (object registry, messages, activation, destruction). Not the real engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The engine's own bookkeeping; the game never sees it. Host drives it.
	internal static class Engine
	{
		internal static int generation = 1;
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		[ThreadStatic] internal static GameObject constructingFor;

		// While > 0 (scene builders, Instantiate), Awake/OnEnable are held back and run afterwards in creation order.
		internal static int holdBack;
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();

		struct PendingDestroy { public Object obj; public float time; }
		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

		internal static void ResetAll()
		{
			generation++;
			gameObjects.Clear();
			behaviours.Clear();
			pendingAwake.Clear();
			pendingDestroys.Clear();
			holdBack = 0;
			Coroutines.Clear();
		}

		// ---- components and activation ----

		internal static Component CreateComponent(GameObject go, Type type)
		{
			GameObject saved = constructingFor;
			constructingFor = go;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.go = go;
				return c;
			}
			finally { constructingFor = saved; }
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: not a component type: " + type);
				return null;
			}
			if (type == typeof(Transform)) return go.tr;
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)a;
				foreach (Type t in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			}
			Component c;
			try { c = CreateComponent(go, type); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			go.comps.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Add(mb);
				Activate(mb);
			}
			return c;
		}

		// Awake (once) then OnEnable, if the behaviour is live, in the scene and active.
		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.alive || mb.go == null || !mb.go.inScene || !mb.go.activeInHierarchy) return;
			if (holdBack > 0)
			{
				if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb);
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (!mb.alive || !mb.go.activeInHierarchy) return;
			}
			if (mb.enabledFlag && !mb.onEnableSent)
			{
				mb.onEnableSent = true;
				Send(mb, "OnEnable");
			}
		}

		internal static void BeginHoldBack() { holdBack++; }
		internal static void EndHoldBack()
		{
			if (--holdBack > 0) return;
			holdBack = 0;
			while (pendingAwake.Count > 0)
			{
				MonoBehaviour[] batch = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour mb in batch) Activate(mb);
			}
		}

		internal static void SendDisable(MonoBehaviour mb)
		{
			if (!mb.onEnableSent) return;
			mb.onEnableSent = false;
			Send(mb, "OnDisable");
		}

		// The activity in hierarchy of go (and so of its active children) changed.
		internal static void ActivityChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene) return;
			List<GameObject> affected = new List<GameObject>();
			CollectActiveSubtree(go, affected);
			foreach (GameObject g in affected)
				foreach (Component c in g.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.alive) continue;
					if (nowActive) Activate(mb);
					else
					{
						SendDisable(mb);
						Coroutines.StopAll(mb);
					}
				}
		}
		static void CollectActiveSubtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform c in go.tr.children)
				if (c.gameObject.activeFlag) CollectActiveSubtree(c.gameObject, into);
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// Methods of that name with at most one parameter, most derived first, any access level.
		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		internal static bool HasMethod(object target, string name) { return FindMethods(target.GetType(), name).Length > 0; }

		static MethodInfo Pick(MethodInfo[] ms, object arg, bool hasArg, out bool passArg)
		{
			passArg = false;
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != 1) continue;
					Type pt = ps[0].ParameterType;
					if (arg == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(arg)) { passArg = true; return m; }
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			foreach (MethodInfo m in ms)
			{
				passArg = true;
				return m;
			}
			return null;
		}

		// Calls the named method of target if it has one; exceptions are logged. Returns whether it had one.
		internal static bool Send(Component target, string name) { return Send(target, name, null, false); }
		internal static bool Send(Component target, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = FindMethods(target.GetType(), name);
			if (ms.Length == 0) return false;
			bool passArg;
			MethodInfo m = Pick(ms, arg, hasArg, out passArg);
			object[] args = null;
			if (passArg)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				object a = arg;
				if (a != null && !pt.IsInstanceOfType(a))
				{
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong argument type " + a.GetType().Name);
					return true;
				}
				if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				args = new object[] { a };
			}
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				// Any message method that returns an IEnumerator is started as a coroutine here,
				// Awake and Update included, whereas Unity refuses event functions such as Awake
				// and Update written as coroutines and logs an error.
				if (routine != null && mb != null) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
			catch (Exception e) { Debug.LogException(e, target); }
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!SendToObject(go, name, arg, hasArg) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		static bool SendToObject(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.alive || !go.inScene || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.comps.ToArray())
				if (c.alive && c is MonoBehaviour && Send(c, name, arg, hasArg)) any = true;
			return any;
		}
		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool any = BroadcastTo(go, name, arg, hasArg);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}
		static bool BroadcastTo(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.alive || !go.activeInHierarchy) return false;
			bool any = SendToObject(go, name, arg, hasArg);
			foreach (Transform c in go.tr.children.ToArray()) if (BroadcastTo(c.gameObject, name, arg, hasArg)) any = true;
			return any;
		}
		internal static void Upwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = go.tr; t != null; t = t.parentTr)
				if (SendToObject(t.gameObject, name, arg, hasArg)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}

		// Sends to every awoken behaviour of an active object in the scene.
		internal static void SendToAll(string name, object arg, bool hasArg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.alive && mb.awoken && mb.go.activeInHierarchy && mb.go.inScene) Send(mb, name, arg, hasArg);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new PendingDestroy { obj = obj, time = Time.time + Math.Max(0f, delay) });
		}

		internal static void ProcessDestroys()
		{
			if (pendingDestroys.Count == 0) return;
			PendingDestroy[] all = pendingDestroys.ToArray();
			pendingDestroys.Clear();
			foreach (PendingDestroy p in all)
			{
				if (p.time <= Time.time + 1e-5f) DestroyNow(p.obj);
				else if (p.obj.alive) pendingDestroys.Add(p);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || !obj.alive) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go); return; }
			Transform tr = obj as Transform;
			if (tr != null) { Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead."); return; }
			Component c = obj as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) DestroyBehaviour(mb);
				c.destroyed = true;
				if (c.go != null) c.go.comps.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyBehaviour(MonoBehaviour mb)
		{
			if (mb.go.inScene)
			{
				SendDisable(mb);
				if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
			}
			Coroutines.StopAll(mb);
			Coroutines.CancelInvokes(mb, null);
			mb.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.dying || go.destroyed) return;
			go.dying = true;
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.onEnableSent && go.inScene) { mb.onEnableSent = false; Send(mb, "OnDisable"); }
			}
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) DestroyBehaviour(mb);
				c.destroyed = true;
			}
			foreach (Transform child in go.tr.children.ToArray()) DestroyGameObject(child.gameObject);
			go.tr.DetachSilently();
			go.destroyed = true;
		}

		// Level change: everything in the scene not kept by DontDestroyOnLoad goes.
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (go.alive && go.tr.parentTr == null && go.inScene && !go.dontDestroy) DestroyGameObject(go);
		}

		internal static void Compact()
		{
			gameObjects.RemoveAll(g => !g.alive);
			behaviours.RemoveAll(b => !b.alive);
		}

		// ---- per frame ----

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || !mb.alive || !mb.onEnableSent || !mb.go.inScene) continue;
				mb.started = true;
				Send(mb, "Start");
			}
		}

		internal static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.alive && mb.onEnableSent && mb.go.activeInHierarchy && mb.go.inScene) Send(mb, message);
		}
	}
}
