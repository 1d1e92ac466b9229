// Stand-in for DOTween (DG.Tweening): tweens that the engine's frame loop moves over game time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	// The tween type that DOTween.To gives back.
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal TweenerCore()
		{
		}
	}

	// Sits on the "[DOTween]" object (kept across scene loads) and steps every live tween once per frame.
	// The tweens live in this component, so destroying its object ends them.
	public class DOTweenComponent : MonoBehaviour
	{
		internal List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active)
				{
					t.Step(Time.deltaTime);
				}
			}
			tweens.RemoveAll(t => !t.active);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions
	{
	}
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Unset means the default ease, OutQuad.
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast
	}

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.Unset;
		internal TweenCallback onComplete;

		// A tween on a Unity object dies with it, as in DOTween's safe mode.
		internal UnityEngine.Object target;

		// Reads the start value; runs on the tween's first step.
		internal Action startup;

		// Sets the value for an eased position (0 = start, 1 = end, beyond for overshooting eases) plus the
		// whole loops to add (Incremental loops).
		internal Action<float, int> apply;

		internal float elapsed;
		internal bool started;
		internal bool active = true;

		internal Tween()
		{
		}

		internal void Step(float dt)
		{
			if (!ReferenceEquals(target, null) && !target)
			{
				active = false;
				return;
			}
			bool finished;
			try
			{
				if (!started)
				{
					started = true;
					startup();
				}
				elapsed += dt;
				finished = Goto(elapsed);
			}
			catch (Exception e)
			{
				// DOTween's safe mode: a tween whose target fails is killed, not the whole update.
				Debug.LogWarning("DOTWEEN: a tween was killed after an error: " + e.Message);
				active = false;
				return;
			}
			if (!finished)
			{
				return;
			}
			active = false;
			if (onComplete != null)
			{
				try
				{
					onComplete();
				}
				catch (Exception e)
				{
					Debug.LogWarning("DOTWEEN: an error inside OnComplete: " + e);
				}
			}
		}

		// Puts the value where it belongs after t seconds; true once the last loop is over.
		bool Goto(float t)
		{
			bool finished = false;
			int completed;
			float eased;
			if (duration <= 0.0f)
			{
				completed = loops < 0 ? 0 : loops - 1;
				finished = loops >= 0;
				eased = loopType == LoopType.Yoyo && completed % 2 == 1 ? 0.0f : 1.0f;
			}
			else
			{
				completed = (int)(t / duration);
				float time = t - completed * duration;
				if (loops >= 0 && completed >= loops)
				{
					completed = loops - 1;
					time = duration;
					finished = true;
				}
				if (loopType == LoopType.Yoyo && completed % 2 == 1)
				{
					time = duration - time;
				}
				eased = Evaluate(ease, time, duration);
			}
			apply(eased, loopType == LoopType.Incremental ? completed : 0);
			return finished;
		}

		const float Overshoot = 1.70158f;
		const float HalfPi = (float)(Math.PI / 2);
		const float TwoPi = (float)(Math.PI * 2);

		// The standard easing equations, as a fraction of the change at time t of d.
		internal static float Evaluate(Ease ease, float t, float d)
		{
			float x = t / d;
			switch (ease)
			{
				case Ease.Linear:
					return x;
				case Ease.InSine:
					return 1.0f - (float)Math.Cos(x * HalfPi);
				case Ease.OutSine:
					return (float)Math.Sin(x * HalfPi);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * x) - 1.0f);
				case Ease.InQuad:
					return x * x;
				case Ease.Unset:
				case Ease.OutQuad:
					return -x * (x - 2.0f);
				case Ease.InOutQuad:
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * x * x;
					}
					x -= 1.0f;
					return -0.5f * (x * (x - 2.0f) - 1.0f);
				case Ease.InCubic:
					return x * x * x;
				case Ease.OutCubic:
					x -= 1.0f;
					return x * x * x + 1.0f;
				case Ease.InOutCubic:
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * x * x * x;
					}
					x -= 2.0f;
					return 0.5f * (x * x * x + 2.0f);
				case Ease.InQuart:
					return x * x * x * x;
				case Ease.OutQuart:
					x -= 1.0f;
					return -(x * x * x * x - 1.0f);
				case Ease.InOutQuart:
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * x * x * x * x;
					}
					x -= 2.0f;
					return -0.5f * (x * x * x * x - 2.0f);
				case Ease.InQuint:
					return x * x * x * x * x;
				case Ease.OutQuint:
					x -= 1.0f;
					return x * x * x * x * x + 1.0f;
				case Ease.InOutQuint:
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * x * x * x * x * x;
					}
					x -= 2.0f;
					return 0.5f * (x * x * x * x * x + 2.0f);
				case Ease.InExpo:
					return x == 0.0f ? 0.0f : (float)Math.Pow(2.0, 10.0 * (x - 1.0f));
				case Ease.OutExpo:
					return x == 1.0f ? 1.0f : 1.0f - (float)Math.Pow(2.0, -10.0 * x);
				case Ease.InOutExpo:
					if (x == 0.0f || x == 1.0f)
					{
						return x;
					}
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * (float)Math.Pow(2.0, 10.0 * (x - 1.0f));
					}
					return 0.5f * (2.0f - (float)Math.Pow(2.0, -10.0 * (x - 1.0f)));
				case Ease.InCirc:
					return -((float)Math.Sqrt(1.0f - x * x) - 1.0f);
				case Ease.OutCirc:
					x -= 1.0f;
					return (float)Math.Sqrt(1.0f - x * x);
				case Ease.InOutCirc:
					x *= 2.0f;
					if (x < 1.0f)
					{
						return -0.5f * ((float)Math.Sqrt(1.0f - x * x) - 1.0f);
					}
					x -= 2.0f;
					return 0.5f * ((float)Math.Sqrt(1.0f - x * x) + 1.0f);
				case Ease.InElastic:
					return InElastic(x, 0.3f);
				case Ease.OutElastic:
					return OutElastic(x, 0.3f);
				case Ease.InOutElastic:
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * InElastic(x, 0.45f);
					}
					return 0.5f * OutElastic(x - 1.0f, 0.45f) + 0.5f;
				case Ease.InBack:
					return x * x * ((Overshoot + 1.0f) * x - Overshoot);
				case Ease.OutBack:
					x -= 1.0f;
					return x * x * ((Overshoot + 1.0f) * x + Overshoot) + 1.0f;
				case Ease.InOutBack:
				{
					float s = Overshoot * 1.525f;
					x *= 2.0f;
					if (x < 1.0f)
					{
						return 0.5f * (x * x * ((s + 1.0f) * x - s));
					}
					x -= 2.0f;
					return 0.5f * (x * x * ((s + 1.0f) * x + s) + 2.0f);
				}
				case Ease.InBounce:
					return 1.0f - OutBounce(1.0f - x);
				case Ease.OutBounce:
					return OutBounce(x);
				case Ease.InOutBounce:
					if (x < 0.5f)
					{
						return 0.5f * (1.0f - OutBounce(1.0f - 2.0f * x));
					}
					return 0.5f * OutBounce(2.0f * x - 1.0f) + 0.5f;
			}
			return x;
		}

		// Elastic with DOTween's default amplitude (the overshoot value) and period p of the duration.
		static float InElastic(float x, float p)
		{
			if (x == 0.0f || x == 1.0f)
			{
				return x;
			}
			float s = p / TwoPi * (float)Math.Asin(1.0f / Overshoot);
			x -= 1.0f;
			return -(Overshoot * (float)Math.Pow(2.0, 10.0 * x) * (float)Math.Sin((x - s) * TwoPi / p));
		}

		static float OutElastic(float x, float p)
		{
			if (x == 0.0f || x == 1.0f)
			{
				return x;
			}
			float s = p / TwoPi * (float)Math.Asin(1.0f / Overshoot);
			return Overshoot * (float)Math.Pow(2.0, -10.0 * x) * (float)Math.Sin((x - s) * TwoPi / p) + 1.0f;
		}

		static float OutBounce(float x)
		{
			if (x < 1.0f / 2.75f)
			{
				return 7.5625f * x * x;
			}
			if (x < 2.0f / 2.75f)
			{
				x -= 1.5f / 2.75f;
				return 7.5625f * x * x + 0.75f;
			}
			if (x < 2.5f / 2.75f)
			{
				x -= 2.25f / 2.75f;
				return 7.5625f * x * x + 0.9375f;
			}
			x -= 2.625f / 2.75f;
			return 7.5625f * x * x + 0.984375f;
		}
	}

	public class Tweener : Tween
	{
		internal Tweener()
		{
		}
	}

	public static class DOTween
	{
		static DOTweenComponent runner;

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			TweenerCore<float, float, FloatOptions> t = new TweenerCore<float, float, FloatOptions>();
			float start = 0.0f;
			float change = 0.0f;
			t.startup = () =>
			{
				start = getter();
				change = endValue - start;
			};
			t.apply = (eased, loops) => setter(start + change * (loops + eased));
			t.duration = duration;
			Add(t);
			return t;
		}

		// Tweens start on the frame loop's next step of the "[DOTween]" object, made on the first tween.
		internal static void Add(Tween t)
		{
			if (!runner)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			runner.tweens.Add(t);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		// -1 loops forever; 0 counts as 1.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		// Moves the world Y only; X and Z stay whatever they are at each step.
		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			Tweener t = new Tweener();
			float start = 0.0f;
			float change = 0.0f;
			t.startup = () =>
			{
				start = target.position.y;
				change = endValue - start;
			};
			t.apply = (eased, loops) =>
			{
				Vector3 p = target.position;
				p.y = start + change * (loops + eased);
				target.position = p;
			};
			t.duration = duration;
			t.target = target;
			DOTween.Add(t);
			return t;
		}

		// Fast: each Euler angle takes the shortest way (at most 180 degrees) to its end value.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Tweener t = new Tweener();
			Vector3 start = Vector3.zero;
			Vector3 change = Vector3.zero;
			t.startup = () =>
			{
				start = target.localEulerAngles;
				change = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
			};
			t.apply = (eased, loops) =>
			{
				target.localRotation = Quaternion.Euler(start + change * (loops + eased));
			};
			t.duration = duration;
			t.target = target;
			DOTween.Add(t);
			return t;
		}

		static float Shortest(float angle)
		{
			angle %= 360.0f;
			if (angle > 180.0f)
			{
				angle -= 360.0f;
			}
			else if (angle < -180.0f)
			{
				angle += 360.0f;
			}
			return angle;
		}
	}
}
