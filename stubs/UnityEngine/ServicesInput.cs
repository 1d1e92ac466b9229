// Stand-in for the Unity engine: Input, Touch, TouchPhase and KeyCode, with state a host or test sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3
	}

	public struct Touch
	{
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
	/// Reads the state that the host sets through PressKey, SetTouches, mousePosition and acceleration; no
	/// mouse button or axis is ever pressed or moved. The frame loop calls EndFrame at the end of each
	/// frame: it lets go of the pressed keys, turns Began and Moved touches into Stationary ones with no
	/// delta, and drops Ended touches.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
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
			get { return keysDown.Count > 0; }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		// Host side.

		/// <summary>Holds the key down for this frame: held and newly pressed until the frame ends.</summary>
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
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
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				Touch touch = touchList[i];
				if (touch.phase == TouchPhase.Ended)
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
