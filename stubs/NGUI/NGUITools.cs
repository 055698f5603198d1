// Stand-in for NGUI (UI toolkit): NGUITools helpers and NGUIText. Not the real library; see README.
using System;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Deactivates only the object. Activating it also activates its children when none of them is
	/// active (the older all-off scheme), and theirs in turn by the same rule.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) return;
		foreach (Transform child in t)
			Activate(child);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return go.GetComponentInParent<T>();
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		if (t == null) return null;
		return t.gameObject.GetComponentInParent<T>();
	}
}

public static class NGUIText
{
	/// <summary>Removes NGUI's inline markup: [rrggbb] colours, [-], [b], [i], [u], [s], [sub], [sup], [url=..] and their closings.</summary>
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		StringBuilder sb = new StringBuilder();
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '[')
			{
				int close = text.IndexOf(']', i);
				if (close > i && IsSymbol(text.Substring(i + 1, close - i - 1)))
				{
					i = close + 1;
					continue;
				}
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		switch (s)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
				return true;
		}
		if (s.StartsWith("url=")) return true;
		if (s.Length == 6 || s.Length == 8)
		{
			foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
			return true;
		}
		return false;
	}
}
