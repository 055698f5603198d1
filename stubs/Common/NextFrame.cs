// Shared helper of the stand-ins in stubs/ (not a library of its own): runs an SDK's deferred callbacks on the next frame, on the game's thread, as the SDKs do. See README.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class StandInNextFrame
{
	static readonly Queue<Action> pending = new Queue<Action>();
	static StandInNextFrameRunner runner;

	internal static void Later(Action action)
	{
		pending.Enqueue(action);
		if (runner == null)
		{
			GameObject go = new GameObject("StandInCallbacks");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<StandInNextFrameRunner>();
		}
	}

	internal static void Reset() { pending.Clear(); }

	internal static void Run()
	{
		int n = pending.Count;
		for (int i = 0; i < n; i++)
		{
			Action a = pending.Dequeue();
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	/// <summary>Sends a message by name to every active object that has a script, as a device bridge's UnitySendMessage would.</summary>
	internal static void SendToAll(string message, object argument)
	{
		HashSet<GameObject> done = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (mb == null || !done.Add(mb.gameObject)) continue;
			mb.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public sealed class StandInNextFrameRunner : MonoBehaviour
{
	void Update() { StandInNextFrame.Run(); }
}
