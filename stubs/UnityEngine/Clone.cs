// Stand-in for the Unity engine (UnityEngine): Instantiate, cloning a hierarchy with its components. Not the real engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Copies fields by reflection, as Unity's serializer would: values, structs, arrays, lists and
	// [Serializable] classes are copied; references to objects inside the cloned hierarchy point at their clones.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// A null original logs an error and gives null in this stub, unlike Unity, which
			// throws an ArgumentException for it.
			if (!original)
			{
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) return CloneAsset(original);
			GameObject source = go ?? comp.gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			Engine.BeginHoldBack();
			try
			{
				GameObject copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.tr.localPosition = position ?? source.tr.position;
				copy.tr.localRotation = rotation ?? source.tr.rotation;
				copy.tr.localScale = source.tr.localScale;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				// The clone lives in the scene; its components get messages now (after the hold-back).
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					MonoBehaviour mb = pair.Value as MonoBehaviour;
					if (mb != null) Engine.behaviours.Add(mb);
				}
				foreach (Component c in copy.GetComponentsInChildren<Component>(true))
					if (c is MonoBehaviour) Engine.Activate((MonoBehaviour)c);
			}
			finally { Engine.EndHoldBack(); }
			return go != null ? map[go] : map[comp];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.activeFlag = src.activeFlag;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			map[src] = dst;
			map[src.tr] = dst.tr;
			if (parent != null)
			{
				dst.tr.parentTr = parent;
				parent.children.Add(dst.tr);
				dst.tr.localPosition = src.tr.localPosition;
				dst.tr.localRotation = src.tr.localRotation;
				dst.tr.localScale = src.tr.localScale;
			}
			foreach (Component c in src.comps)
			{
				if (c is Transform || !c.alive) continue;
				Component cc = Engine.CreateComponent(dst, c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)cc).enabledFlag = b.enabledFlag;
				dst.comps.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.tr.children)
				if (child.alive) CopyTree(child.gameObject, dst.tr, map);
			return dst;
		}

		static Object CloneAsset(Object original)
		{
			Object copy = original is Material ? new Material((Material)original) : original.ShallowCopy();
			CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceComparer.Instance));   // own arrays and lists
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Engine bookkeeping lives in these classes; their fields are not copied.
		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object value;
					if (TryCopy(f.GetValue(src), f.FieldType, map, 0, out value)) f.SetValue(dst, value);
				}
		}

		// False means "not something the serializer copies": the clone keeps its own initial value.
		static bool TryCopy(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// A null array, list or [Serializable] class field stays null in the clone here,
			// whereas Unity's serializer gives the clone an empty array or list, or a new instance
			// of that class.
			if (v == null) return !declared.IsValueType && (declared.IsArray || IsList(declared) || typeof(Object).IsAssignableFrom(declared) || declared == typeof(string) || IsSerializableClass(declared));
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
			Object uo = v as Object;
			if ((object)uo != null)
			{
				Object mapped;
				if (map.TryGetValue(uo, out mapped)) result = mapped;
				return true;
			}
			if (depth > 7) return false;
			if (t.IsArray)
			{
				Array a = (Array)v;
				// Multidimensional arrays get a shallow copy in this stub, although Unity's
				// serializer does not serialize them, so in Unity the clone keeps its own initial
				// value for such a field.
				if (a.Rank != 1) { result = a.Clone(); return true; }
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					copy.SetValue(TryCopy(a.GetValue(i), t.GetElementType(), map, depth + 1, out e) ? e : a.GetValue(i), i);
				}
				result = copy;
				return true;
			}
			if (IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object item in (IList)v)
				{
					object e;
					list.Add(TryCopy(item, et, map, depth + 1, out e) ? e : item);
				}
				result = list;
				return true;
			}
			if (IsSerializableClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						object fv;
						if (TryCopy(f.GetValue(v), f.FieldType, map, depth + 1, out fv)) f.SetValue(copy, fv);
						else f.SetValue(copy, f.GetValue(v));
					}
				result = copy;
				return true;
			}
			return false;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool IsSerializableClass(Type t) { return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System."); }

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
