// Stand-in for the Unity engine (UnityEngine): Resources (host-registered assets, the game's data files, placeholder art) and TextAsset. Not the real engine; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes { get { return (byte[])data.Clone(); } }
		public override string ToString() { return text; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object result;
		public Object asset { get { return result; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		internal static void Reset() { registered.Clear(); }
		internal static void Register(string path, Object asset) { registered[Normalize(path)] = asset; }
		static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = Normalize(path);
			Object asset;
			if (registered.TryGetValue(path, out asset) && asset)
			{
				if (type.IsInstanceOfType(asset)) return asset;
				GameObject go = asset as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				byte[] data = ReadDataFile(path);
				if (data != null) return new TextAsset(data) { name = Path.GetFileName(path) };
			}
			// Unity returns null for a path it can't find. This stub falls back to a blank
			// texture, sprite, material, clip, font or shader named after the path, and to null
			// for other types.
			return Placeholder(path, type);
		}

		// The game's shipped data files: <program folder>/Resources/<path>.<any extension>
		static byte[] ReadDataFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string exact = File.Exists(full) && !Directory.Exists(full) ? full : null;
			if (exact == null)
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) { exact = f; break; }
			return exact != null ? File.ReadAllBytes(exact) : null;
		}

		// Blank art named after the path, for art types; null otherwise.
		static Object Placeholder(string path, Type type)
		{
			Object o = null;
			if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
			else if (type == typeof(AudioClip)) o = AudioClip.Create(path, 0, 1, 44100, false, false);
			else if (type == typeof(Font)) o = new Font();
			else if (type == typeof(Shader)) o = Shader.Find(path);
			if (o != null) o.name = Path.GetFileName(path);
			return o;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			string prefix = Normalize(path);
			List<Object> r = new List<Object>();
			// Only registered assets are listed; data files and placeholders are not.
			foreach (KeyValuePair<string, Object> kv in registered)
				if ((prefix.Length == 0 || kv.Key.StartsWith(prefix + "/")) && kv.Value && type.IsInstanceOfType(kv.Value)) r.Add(kv.Value);
			return r.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			// Loads at once and hands back an operation that is already done; Unity's request
			// finishes later.
			r.result = Load(path, type);
			r.prog = 1f;
			r.done = true;
			return r;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, prog = 1f }; }
		public static void UnloadAsset(Object asset) { }
	}
}
