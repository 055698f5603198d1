// Stand-in for the Unity engine (UnityEngine): audio, animation and particles as plain data holders (nothing is heard or drawn). Not the real engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Only a flag is set, and nothing advances time, so isPlaying stays true until Stop or
		/// Pause; in Unity it turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { playing = true; }
		public void Play(ulong delay) { playing = true; }
		public void PlayDelayed(float delay) { playing = true; }
		public void Stop() { playing = false; time = 0; }
		public void Pause() { playing = false; }
		public void UnPause() { playing = true; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("AudioSource.PlayOneShot: " + (clip != null ? clip.name : "null") + " volume " + volumeScale);
		}
		/// <summary>
		/// Only logs; Unity creates a temporary object with an AudioSource to play the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Debug.Log("AudioSource.PlayClipAtPoint: " + (clip != null ? clip.name : "null") + " volume " + volume);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 60f;
	}

	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public float normalizedSpeed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 1f; } }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				// An unknown name creates an empty state here, so Play on a missing clip returns
				// true; Unity's indexer gives null and Play returns false.
				if (s == null) { s = new AnimationState { name = name, clip = new AnimationClip { name = name } }; states.Add(s); }
				return s;
			}
		}
		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public void RemoveClip(string name) { states.RemoveAll(x => x.name == name); }
		public int GetClipCount() { return states.Count; }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = states.Find(x => x.name == name); return s != null && s.enabled; }
		public bool Play() { return clip != null ? Play(clip.name) : false; }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name, PlayMode mode)
		{
			// Every state is disabled whatever the layer or mode; Unity's StopSameLayer stops only
			// the same layer.
			foreach (AnimationState s in states) s.enabled = false;
			AnimationState st = this[name];
			st.enabled = true;
			st.time = 0;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		public void Blend(string name) { this[name].enabled = true; }
		public void Blend(string name, float targetWeight) { this[name].enabled = true; }
		public void Blend(string name, float targetWeight, float fadeLength) { this[name].enabled = true; }
		public AnimationState PlayQueued(string name) { AnimationState s = this[name]; s.enabled = true; return s; }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) { this[name].time = 0; }
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; set; }
		public float length { get; set; }
		public int nameHash { get; set; }
		public bool IsName(string name) { return nameHash == Animator.StringToHash(name); }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		int currentState;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		/// <summary>
		/// string.GetHashCode does not give Unity's hash values and can differ from one process run
		/// to the next.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
		T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void Play(string stateName) { currentState = StringToHash(stateName); }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { nameHash = currentState, length = 1f }; }
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public Keyframe(float time, float value) : this() { this.time = time; this.value = value; }
		public Keyframe(float time, float value, float inTangent, float outTangent) : this() { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve() { keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }
		public int length { get { return keys.Length; } }
		public Keyframe this[int index] { get { return keys[index]; } }
		public int AddKey(float time, float value)
		{
			List<Keyframe> l = new List<Keyframe>(keys) { new Keyframe(time, value) };
			l.Sort((a, b) => a.time.CompareTo(b.time));
			keys = l.ToArray();
			// A key at an existing time is added as a duplicate; Unity adds nothing and returns
			// -1.
			return l.FindIndex(k => k.time == time);
		}
		// Cubic Hermite between keys, clamped at the ends.
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (keys[i + 1].time < t) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0) return b.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float tan = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0;
			return new AnimationCurve(new Keyframe(t0, v0, 0, tan), new Keyframe(t1, v1, tan, 0));
		}
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1)
		{
			return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
		}
	}

	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public class ParticleSystem : Component
	{
		bool playing, paused;
		public bool isPlaying { get { return playing; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing && !paused; } }
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public int maxParticles { get; set; } = 1000;
		public int particleCount { get; private set; }
		public float time { get; set; }
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; paused = false; ForChildren(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; paused = false; ForChildren(withChildren, p => p.Stop(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { playing = false; paused = true; ForChildren(withChildren, p => p.Pause(false)); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { particleCount = 0; ForChildren(withChildren, p => p.Clear(false)); }
		/// <summary>
		/// Particles never die here, so the count only grows until Clear; in Unity they expire
		/// after their lifetime.
		/// </summary>
		public void Emit(int count) { particleCount = Math.Min(maxParticles, particleCount + count); }
		public void Simulate(float t) { time += t; }
		public bool IsAlive() { return playing || particleCount > 0; }
		public bool IsAlive(bool withChildren) { return IsAlive(); }
		void ForChildren(bool withChildren, Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) act(p);
		}
	}
}
