// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener (they keep play state, make no sound).
using System;

namespace UnityEngine
{
	/// <summary>A clip is only its length: samples / frequency seconds.</summary>
	public sealed class AudioClip : Object
	{
		int clip_samples;
		int clip_frequency = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clip_samples = lengthSamples;
			clip.clip_frequency = frequency;
			return clip;
		}

		public float length
		{
			get { return clip_frequency > 0 ? clip_samples / (float)clip_frequency : 0f; }
		}

		public bool UnloadAudioData()
		{
			return true;
		}
	}

	/// <summary>
	/// Play starts the clip from the start; it plays on in real (unscaled) time at pitch speed while
	/// not paused, and stops at the clip's end unless it loops. A source
	/// without a clip, or whose component is disabled or object inactive, does not play.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		bool paused;
		float position;
		float last_update;

		// Brings the play position up to the present.
		void Advance()
		{
			float now = Time.unscaledTime;
			float elapsed = now - last_update;
			last_update = now;
			if (playing && !isActiveAndEnabled)
			{
				// A source on a disabled component or inactive object falls silent.
				playing = false;
				paused = false;
				position = 0f;
			}
			if (!playing || paused || clip == null)
				return;
			position += elapsed * pitch;
			float length = clip.length;
			if (position >= length)
			{
				if (loop)
					position = length > 0f ? position % length : 0f;
				else
				{
					playing = false;
					position = 0f;
				}
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return playing && !paused;
			}
		}

		public void Play()
		{
			Advance();
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = clip != null;
			paused = false;
			position = 0f;
		}

		public void Stop()
		{
			Advance();
			playing = false;
			paused = false;
			position = 0f;
		}

		public void Pause()
		{
			Advance();
			paused = playing;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
