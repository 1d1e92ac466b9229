// Stand-in for the Unity engine: Animator and the legacy Animation with its clips and states (they keep play state, move nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A clip is a name and a length in seconds.</summary>
	public sealed class AnimationClip : Object
	{
		public float length;
	}

	/// <summary>
	/// A clip's play state in one Animation. While enabled its time runs on with game time at speed;
	/// it stops and rewinds when time reaches its length (the default wrap mode).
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
			if (state_time >= length)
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
	}

	/// <summary>
	/// Holds a state for each added clip (the default clip included). Play and CrossFade start a state
	/// where its time stands and stop the others (a cross-fade is instant here).
	/// </summary>
	public class Animation : Behaviour
	{
		AnimationClip default_clip;
		List<AnimationState> states = new List<AnimationState>();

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
	}

	/// <summary>It has no state machine: a trigger changes nothing.</summary>
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}
}
