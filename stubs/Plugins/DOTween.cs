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
		Linear
	}

	public enum LoopType
	{
		Restart,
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

		// Sets the value for an eased position (0 = start, 1 = end) plus the whole loops to add (Incremental loops).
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
				eased = 1.0f;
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
				eased = Evaluate(ease, time, duration);
			}
			apply(eased, loopType == LoopType.Incremental ? completed : 0);
			return finished;
		}

		// Linear or the default ease (OutQuad), as a fraction of the change at time t of d.
		internal static float Evaluate(Ease ease, float t, float d)
		{
			float x = t / d;
			switch (ease)
			{
				case Ease.Linear:
					return x;
				case Ease.Unset:
					return -x * (x - 2.0f);
			}
			return x;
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
