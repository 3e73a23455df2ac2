// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): keeps volume/clip/loop and plays silently for the clip's length.
using System;

namespace UnityEngine
{
	// A blank Resources placeholder clip lasts 1 second.
	public class AudioClip : Object
	{
		internal float m_Length = 1f;
		public float length { get { return m_Length; } }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	// Plays in real time (audio ignores Time.timeScale): isPlaying until the clip's length has passed, unless it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float m_Volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] double started = -1, pausedAt = -1;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool isPlaying {
			get {
				if (started < 0 || clip == null) return false;
				if (pausedAt >= 0 || loop) return pausedAt < 0;
				return Engine.realtime - started < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
			}
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			started = Engine.realtime; pausedAt = -1;
		}
		public void Stop() { started = -1; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Engine.realtime; }
		public void PlayOneShot(AudioClip clip) {}
		// Makes a "One shot audio" object that plays the clip and is destroyed after its length, as in Unity.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource a = go.AddComponent<AudioSource>();
			a.clip = clip; a.volume = volume; a.Play();
			Destroy(go, clip.length);
		}

		void OnEnable() { if (playOnAwake && clip != null && !isPlaying) Play(); }
		void OnDisable() { if (pausedAt < 0) Stop(); }
	}
}
