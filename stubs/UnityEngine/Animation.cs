// Stand-in for Unity's legacy Animation (clips play for their length in game time, nothing moves) and legacy ParticleEmitter (keeps emit state).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Legacy animation states only advance their time by game time: a state that does not loop
	/// stops once its time passes the clip length, and nothing is sampled or moved, unlike Unity,
	/// whose clips animate the object.
	/// </summary>
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { State(null); return states.ToArray().GetEnumerator(); }
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName });
			s.clip = clip; s.wrapMode = clip.wrapMode;
		}
		AnimationState State(string name)
		{
			if (name == null) { if (clip == null) return null; name = clip.name; if (this[name] == null) AddClip(clip, name); }
			return this[name];
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool Play() { return Play(null); }
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null || !enabled || !gameObject.activeInHierarchy) return false;
			foreach (AnimationState o in states) if (o != s) o.enabled = false;
			s.enabled = true; s.time = 0f;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

		void Start() { if (playAutomatically && clip != null) Play(); }
		void OnDisable() { Stop(); }
		void Update()
		{
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && (s.speed >= 0 ? s.time >= s.length : s.time <= 0f)) {
					s.enabled = false; s.time = 0f;
				}
			}
		}
	}

	// Legacy particle emitter: `emit` turns emission on and off.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
