// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener): keeps volume/clip/loop and plays silently for the clip's length.
using System;

namespace UnityEngine
{
	// A blank Resources placeholder clip lasts 1 second.
	public class AudioClip : Object
	{
		internal float m_Length = 1f;
		public float length { get { return m_Length; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
		}
		public bool isReadyToPlay { get { return true; } }
		public int frequency { get { return 44100; } }
		public int channels { get { return 2; } }
		public int samples { get { return (int)(m_Length * 44100); } }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}

	// Plays in real time (audio ignores Time.timeScale): isPlaying until the clip's length has passed, unless it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float m_Volume = 1f;
		public float pitch = 1f;
		public bool loop, mute;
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
		public float time {
			get { return started < 0 || clip == null ? 0f : (float)(((pausedAt >= 0 ? pausedAt : Engine.realtime) - started) % Math.Max(clip.length, 1e-6f)); }
			set { if (started >= 0) started = (pausedAt >= 0 ? pausedAt : Engine.realtime) - value; }
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			started = Engine.realtime; pausedAt = -1;
		}
		public void Play(ulong delay) { Play(); }
		public void Stop() { started = -1; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Engine.realtime; }
		public void PlayOneShot(AudioClip clip) {}
		public void PlayOneShot(AudioClip clip, float volumeScale) {}
		// Makes a "One shot audio" object that plays the clip and is destroyed after its length, as in Unity.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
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
