// Stand-in for the Unity engine: ParticleSystem (with its emission module) and the legacy ParticleEmitter; they keep settings and play state, draw no particles.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Play starts the system (with its children by default); it plays in game time until Stop or,
	/// when it does not loop, until duration + startLifetime seconds have passed.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		bool emission_enabled = true;
		float emission_rate = 10f;
		bool playing;
		float play_start;

		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		/// <summary>A view onto its system's emission settings, as in the engine.</summary>
		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled
			{
				get { return system.emission_enabled; }
				set { system.emission_enabled = value; }
			}

			public MinMaxCurve rate
			{
				get { return new MinMaxCurve(system.emission_rate); }
				set { system.emission_rate = value.constant; }
			}
		}

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		public bool enableEmission
		{
			get { return emission_enabled; }
			set { emission_enabled = value; }
		}

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && Time.time - play_start >= duration + startLifetime)
					playing = false;
				return playing;
			}
		}

		public bool isStopped
		{
			get { return !isPlaying; }
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				if (!ps.isPlaying)
					ps.play_start = Time.time;
				ps.playing = true;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
				ps.playing = false;
		}

		ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}

	/// <summary>The legacy emitter: keeps its settings; Emit makes no particles.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;

		public void Emit()
		{
		}

		public void Emit(int count)
		{
		}
	}
}
