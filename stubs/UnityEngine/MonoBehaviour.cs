// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, yield instructions and Invoke. Not the real engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableSent, started;

		public bool useGUILayout { get; set; }

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasArg)
		{
			foreach (System.Reflection.MethodInfo m in Engine.FindMethods(GetType(), methodName))
			{
				int n = m.GetParameters().Length;
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || (n == 1) != hasArg) continue;
				IEnumerator routine;
				try { routine = (IEnumerator)m.Invoke(this, hasArg ? new object[] { value } : null); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException, this); return null; }
				return Coroutines.Start(this, routine, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { Coroutines.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Coroutines.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Coroutines.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return Coroutines.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Coroutines.IsInvoking(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Wait wait;
		internal int yieldFrame;
		internal float until;
		internal object waitObject;     // Coroutine, AsyncOperation or WWW being waited for
		internal Coroutine waitingParent;
		internal Coroutine() { }
	}

	internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Other }

	// Runs coroutines and Invokes for the host's frames.
	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float rate; public bool cancelled; }
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal static void Clear() { running.Clear(); invokes.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.alive || !owner.go.activeInHierarchy || !owner.go.inScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			Step(co);
			return co;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			Coroutine parent = co.waitingParent;
			co.waitingParent = null;
			if (parent != null && !parent.done && parent.waitObject == co) Step(parent);
		}

		// Runs one step of the routine and records what it waits for.
		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e, co.owner); more = false; }
			if (co.done) return;   // stopped from inside its own step
			if (!more) { Finish(co); return; }
			object y = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			co.waitObject = null;
			if (y == null) co.wait = Wait.NextFrame;
			else if (y is WaitForSeconds) { co.wait = Wait.Seconds; co.until = Time.time + ((WaitForSeconds)y).seconds; }
			else if (y is WaitForEndOfFrame) co.wait = Wait.EndOfFrame;
			else if (y is WaitForFixedUpdate) co.wait = Wait.Fixed;
			else if (y is Coroutine || y is IEnumerator)
			{
				Coroutine child = y as Coroutine;
				if (child == null) child = Start(co.owner, (IEnumerator)y, null);
				if (child == null || child.done) co.wait = Wait.NextFrame;
				else { co.wait = Wait.Other; co.waitObject = child; child.waitingParent = co; }
			}
			else if (y is AsyncOperation || y is WWW) { co.wait = Wait.Other; co.waitObject = y; }
			else co.wait = Wait.NextFrame;
		}

		static bool Ready(Coroutine co, Wait phase)
		{
			if (phase == Wait.EndOfFrame || phase == Wait.Fixed) return co.wait == phase;
			if (co.yieldFrame >= Time.frameCount) return false;
			switch (co.wait)
			{
				case Wait.NextFrame: return true;
				case Wait.Seconds: return Time.time >= co.until;
				case Wait.Other:
					if (co.waitObject is AsyncOperation) return ((AsyncOperation)co.waitObject).isDone;
					if (co.waitObject is WWW) return ((WWW)co.waitObject).isDone;
					return false;   // a child coroutine resumes its parent itself
				default: return false;
			}
		}

		// Resumes the coroutines waiting for this phase of the frame.
		internal static void Run(Wait phase)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done) continue;
				// Unity stops a GameObject's coroutines as soon as the GameObject is deactivated.
				// This stub drops them only when this loop next reaches them, so a GameObject that
				// is deactivated and then reactivated before that point keeps its coroutines
				// running.
				if (!co.owner.alive || !co.owner.go.activeInHierarchy) { co.done = true; running.Remove(co); continue; }
				if (Ready(co, phase)) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in running.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; running.Remove(co); }
		}
		internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(0f, time), rate = rate });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (e.owner == (object)owner && (method == null || e.method == method)) e.cancelled = true;
			invokes.RemoveAll(e => e.cancelled);
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (!e.cancelled && e.owner == (object)owner && (method == null || e.method == method)) return true;
			return false;
		}
		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (!e.owner.alive) { e.cancelled = true; continue; }
				if (e.time > Time.time + 1e-5f) continue;
				if (e.rate > 0f) e.time += e.rate;
				else e.cancelled = true;
				if (!Engine.Send(e.owner, e.method))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
			invokes.RemoveAll(e => e.cancelled);
		}
	}
}
