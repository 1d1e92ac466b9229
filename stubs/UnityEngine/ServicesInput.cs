// Stand-in for the Unity engine: Input, Touch, TouchPhase and KeyCode, with state a host or test sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27,
		Delete = 127,
		C = 99,
		F = 102,
		H = 104,
		P = 112,
		X = 120,
		Z = 122,
		LeftShift = 304,
		JoystickButton0 = 330
	}

	/// <summary>
	/// Reads the state that the host sets through SetKey, SetMouseButton, SetAxis, SetTouches,
	/// mousePosition and acceleration. The frame loop calls EndFrame at the end of each frame: it
	/// clears the "this frame" key and button presses and releases and the axis values, turns
	/// Began and Moved touches into Stationary ones with no delta, and drops Ended and Canceled
	/// touches.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		static readonly HashSet<int> buttonsUp = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 mousePosition { get; set; }

		public static Vector3 acceleration { get; set; }

		public static int touchCount
		{
			get { return touchList.Count; }
		}

		public static Touch[] touches
		{
			get { return touchList.ToArray(); }
		}

		public static bool anyKey
		{
			get { return keysHeld.Count > 0 || buttonsHeld.Count > 0; }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return buttonsHeld.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonsDown.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonsUp.Contains(button);
		}

		/// <summary>This frame's value of the axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel"), 0 when unset.</summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		// Host side.

		/// <summary>Presses or releases a key; a press of a key not yet held counts as a key-down this frame.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
			{
				if (keysHeld.Add(key))
				{
					keysDown.Add(key);
				}
			}
			else
			{
				keysHeld.Remove(key);
			}
		}

		/// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle); changes count as down/up this frame.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed)
			{
				if (buttonsHeld.Add(button))
				{
					buttonsDown.Add(button);
				}
			}
			else
			{
				if (buttonsHeld.Remove(button))
				{
					buttonsUp.Add(button);
				}
			}
		}

		/// <summary>Sets an axis value for this frame.</summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>Replaces the current touches.</summary>
		public static void SetTouches(params Touch[] newTouches)
		{
			touchList.Clear();
			if (newTouches != null)
			{
				touchList.AddRange(newTouches);
			}
		}

		/// <summary>Called by the frame loop at the end of each frame.</summary>
		public static void EndFrame()
		{
			keysDown.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			axes.Clear();
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				Touch touch = touchList[i];
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					touchList.RemoveAt(i);
				}
				else
				{
					touch.phase = TouchPhase.Stationary;
					touch.deltaPosition = Vector2.zero;
					touchList[i] = touch;
				}
			}
		}
	}
}
