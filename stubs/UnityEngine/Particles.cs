// Stand-in for the Unity engine: ParticleSystem (with its emission module) and the legacy ParticleEmitter; they keep settings, draw no particles.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		public float startSize = 1f;
		bool emission_enabled = true;
		float emission_rate = 10f;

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

		public void Play(bool withChildren = true)
		{
		}
	}

	/// <summary>The legacy emitter: keeps its settings; Emit makes no particles.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;

		public void Emit(int count)
		{
		}
	}
}
