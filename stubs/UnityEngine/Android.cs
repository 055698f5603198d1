// Stand-in for the Unity engine (UnityEngine): the Android Java bridge (AndroidJavaClass/AndroidJavaObject); calls are logged and answer default values. Not the real engine; see README.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Debug.Log("AndroidJavaObject: new " + className + Args(args));
		}
		static string Args(object[] args)
		{
			if (args == null || args.Length == 0) return "()";
			string[] parts = new string[args.Length];
			for (int i = 0; i < args.Length; i++) parts[i] = args[i] == null ? "null" : args[i].ToString();
			return "(" + string.Join(", ", parts) + ")";
		}
		// Java objects asked for come back as stand-in objects (so chained calls log too); other values are default.
		static T Default<T>(string what)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what);
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(what);
			return default(T);
		}
		void Note(string kind, string name, object[] args) { Debug.Log("AndroidJava: " + className + "." + name + Args(args) + " [" + kind + "]"); }

		public void Call(string methodName, params object[] args) { Note("call", methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Note("call", methodName, args); return Default<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Note("static call", methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Note("static call", methodName, args); return Default<T>(methodName); }
		public T Get<T>(string fieldName) { Note("get", fieldName, null); return Default<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { Note("static get", fieldName, null); return Default<T>(fieldName); }
		public void Set<T>(string fieldName, T value) { Note("set", fieldName, new object[] { value }); }
		public void SetStatic<T>(string fieldName, T value) { Note("static set", fieldName, new object[] { value }); }
		/// <summary>
		/// Always zero in this stub; Unity returns the object's JNI reference.
		/// </summary>
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		/// <summary>
		/// Dispose does nothing here; Unity's Dispose releases the Java reference the object holds.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
