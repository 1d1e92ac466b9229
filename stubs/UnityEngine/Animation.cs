// Stand-in for the Unity engine: Animator and the legacy Animation with its clips and states (they keep play state, move nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	/// <summary>A clip is a name, a length in seconds and a wrap mode.</summary>
	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	/// <summary>
	/// A clip's play state in one Animation. While enabled its time runs on with game time at speed;
	/// a Once/Default clip stops and rewinds when time reaches its length.
	/// </summary>
	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		float state_time;
		float last_update;
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public WrapMode wrapMode;

		internal AnimationState Copy(Animation new_owner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = new_owner;
			return s;
		}

		internal void Advance()
		{
			float now = Time.time;
			float elapsed = now - last_update;
			last_update = now;
			if (!playing)
				return;
			state_time += elapsed * speed;
			WrapMode mode = wrapMode == WrapMode.Default ? (owner != null ? owner.wrapMode : WrapMode.Default) : wrapMode;
			if ((mode == WrapMode.Default || mode == WrapMode.Once) && state_time >= length)
			{
				playing = false;
				state_time = 0f;
			}
		}

		public bool enabled
		{
			get
			{
				Advance();
				return playing;
			}
			set
			{
				Advance();
				playing = value;
			}
		}

		public float time
		{
			get
			{
				Advance();
				return state_time;
			}
			set
			{
				Advance();
				state_time = value;
			}
		}

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	/// <summary>
	/// Holds a state for each added clip (the default clip included). Play and CrossFade start a state
	/// where its time stands and stop the others (a cross-fade is instant here); Stop rewinds.
	/// </summary>
	public class Animation : Behaviour
	{
		AnimationClip default_clip;
		List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;

		public AnimationClip clip
		{
			get { return default_clip; }
			set
			{
				default_clip = value;
				if (value != null && GetState(value.name) == null)
					AddClip(value, value.name);
			}
		}

		// The states of this component: a copy made by Instantiate gets states of its own.
		List<AnimationState> States()
		{
			if (states.Count > 0 && states[0].owner != this)
				states = states.ConvertAll(s => s.Copy(this));
			return states;
		}

		AnimationState GetState(string name)
		{
			foreach (AnimationState s in States())
				if (s.name == name)
					return s;
			return null;
		}

		public AnimationState this[string name]
		{
			get { return GetState(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = GetState(newName);
			if (s == null)
			{
				s = new AnimationState();
				s.owner = this;
				s.name = newName;
				States().Add(s);
			}
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States())
					if (s.enabled)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = GetState(name);
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return default_clip != null && Play(default_clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState target = GetState(animation);
			if (target == null)
				return false;
			foreach (AnimationState s in States())
				if (s != target && s.enabled)
				{
					s.enabled = false;
					s.time = 0f;
				}
			target.enabled = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in States())
			{
				s.enabled = false;
				s.time = 0f;
			}
		}
	}

	/// <summary>Keeps the parameters it is given; it has no state machine.</summary>
	public class Animator : Behaviour
	{
		List<string> triggers = new List<string>();

		public void SetTrigger(string name)
		{
			if (!triggers.Contains(name))
				triggers.Add(name);
		}
	}
}
