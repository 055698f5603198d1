// Stand-in for the Unity engine (UnityEngine): GameObject, its components, tags, layers and activity. Not the real engine; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool activeFlag = true;
		internal bool assetRoot;      // a prefab made by Host.CreatePrefab
		internal bool dontDestroy;    // kept across LoadLevel
		internal bool dying;          // being destroyed: its OnDisable/OnDestroy are running

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			tr = (Transform)Engine.CreateComponent(this, typeof(Transform));
			comps.Add(tr);
			Engine.gameObjects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>
		/// Any string is stored as the tag in this stub, whereas Unity refuses a tag that is not
		/// defined in the tag manager and reports an error.
		/// </summary>
		public string tag { get; set; }
		/// <summary>
		/// Any int is stored as the layer here; Unity accepts only layers 0 to 31 and logs an error
		/// for other values.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return activeFlag && (tr.parentTr == null || tr.parentTr.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		// In the scene: not a prefab asset (nor under one).
		internal bool inScene { get { return !tr.root.gameObject.assetRoot; } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy) Engine.ActivityChanged(this, !was);
		}
		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform child in tr.children.ToArray()) child.gameObject.SetActiveRecursively(value);
		}

		/// <summary>
		/// A tag that is not defined simply compares unequal in this stub, where Unity logs an
		/// error for it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }
		public Component AddComponent(string className)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null) return AddComponent(t);
			}
			Debug.LogError("AddComponent: no component class named " + className);
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (c.alive && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c.alive && c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(string typeName)
		{
			foreach (Component c in comps) if (c.alive && c.GetType().Name == typeName) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in comps) if (c.alive && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in comps) if (c.alive && c is T) r.Add((T)(object)c);
			return r.ToArray();
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (c.alive && type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in tr.children) child.gameObject.CollectInChildren(type, includeInactive, into);
		}
		public Component GetComponentInChildren(Type type)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(type, false, r);
			return r.Count > 0 ? r[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, r);
			return r.Count > 0 ? (T)(object)r[0] : default(T);
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(type, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, r);
			T[] a = new T[r.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)r[i];
			return a;
		}
		/// <summary>
		/// Inactive objects on the way up are searched too in this stub, whereas Unity's
		/// GetComponentInParent without includeInactive returns components on active objects only.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = tr; t != null; t = t.parentTr)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		/// <summary>
		/// Components on inactive parents are included here as well, unlike Unity's
		/// GetComponentsInParent without includeInactive, which skips inactive objects.
		/// </summary>
		public Component[] GetComponentsInParent(Type type)
		{
			List<Component> r = new List<Component>();
			for (Transform t = tr; t != null; t = t.parentTr) r.AddRange(t.gameObject.GetComponents(type));
			return r.ToArray();
		}
		public T[] GetComponentsInParent<T>()
		{
			List<T> r = new List<T>();
			for (Transform t = tr; t != null; t = t.parentTr) r.AddRange(t.gameObject.GetComponents<T>());
			return r.ToArray();
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Engine.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { Engine.Broadcast(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Engine.Broadcast(this, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { Engine.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Engine.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Upwards(this, methodName, null, false, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Engine.Upwards(this, methodName, value, true, options); }

		// Active objects in the scene; "a/b/c" is a path from a root object.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in Engine.gameObjects)
			{
				if (!go.alive || !go.inScene || !go.activeInHierarchy) continue;
				if (slash < 0)
				{
					if (go.name == path) return go;
				}
				else if (go.tr.parentTr == null && go.name == path.Substring(0, slash))
				{
					Transform t = go.tr.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, and so null from
		/// FindGameObjectWithTag, unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in Engine.gameObjects)
				if (go.alive && go.inScene && go.activeInHierarchy && go.tag == tag) r.Add(go);
			return r.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// Every primitive but the sphere gets a BoxCollider, and no mesh is assigned to the
			// MeshFilter, in this stub; Unity gives the capsule and cylinder a CapsuleCollider,
			// the plane and quad a MeshCollider, and fills in the primitive's mesh.
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else go.AddComponent<BoxCollider>();
			return go;
		}

		// Unity 4 shorthands
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Component : Object
	{
		internal GameObject go;

		public Component() { go = Engine.constructingFor; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.tr : null; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string typeName) { return go.GetComponent(typeName); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public Component[] GetComponentsInParent(Type type) { return go.GetComponentsInParent(type); }
		public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }

		// Unity 4 shorthands
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null) return;
				if (value) Engine.Activate(mb);
				else Engine.SendDisable(mb);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
	}
}
