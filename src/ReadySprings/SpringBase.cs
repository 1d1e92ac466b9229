using System;
using UnityEngine;

namespace ReadySprings
{
	/// <summary>
	/// Stiffness and damping of a spring: frequency is the undamped angular frequency in radians per
	/// second, dampingRatio 1 is critical damping, below 1 it overshoots and rings.
	/// </summary>
	[Serializable]
	public class SpringParams
	{
		public float frequency;
		public float dampingRatio;

		public SpringParams(float freq, float damping)
		{
			frequency = freq;
			dampingRatio = damping;
		}
	}

	/// <summary>
	/// A damped spring pulling a value towards desValue. Update takes the current value and returns the
	/// step to add to it over this frame's Time.deltaTime; currentVel is the spring's velocity, which
	/// callers may set from a physics body and AddImpulse pushes.
	/// </summary>
	public abstract class Spring<T>
	{
		public T desValue;
		public T currentVel;
		public float frequency = 10f;
		public float dampingRatio = 1f;

		public void SetParams(SpringParams p)
		{
			frequency = p.frequency;
			dampingRatio = p.dampingRatio;
		}

		public void AddImpulse(T impulse)
		{
			currentVel = Add(currentVel, impulse);
		}

		/// <summary>
		/// Steps the spring with implicit Euler, which stays stable for any frequency and frame time:
		/// v' = (v + dt * w^2 * delta) / (1 + 2 * zeta * w * dt + w^2 * dt^2), and the step is v' * dt.
		/// </summary>
		public T Update(T current)
		{
			float dt = Time.deltaTime;
			if (dt <= 0f)
			{
				return Mul(currentVel, 0f);
			}
			float w = frequency;
			T delta = GetDelta(desValue, current);
			float denominator = 1f + 2f * dampingRatio * w * dt + w * w * dt * dt;
			currentVel = Mul(Add(currentVel, Mul(delta, dt * w * w)), 1f / denominator);
			return Mul(currentVel, dt);
		}

		/// <summary>
		/// How far current is from desValue, in the units of the velocity.
		/// </summary>
		protected virtual T GetDelta(T desValue, T curValue)
		{
			return Sub(desValue, curValue);
		}

		protected abstract T Add(T a, T b);
		protected abstract T Sub(T a, T b);
		protected abstract T Mul(T a, float b);
	}
}
