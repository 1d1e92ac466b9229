using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// What happens at the end of the points: ONCE stops on the last point and calls the end callback.
/// </summary>
public enum eWrapMode
{
	ONCE
}

/// <summary>
/// How SplineController turns the object: NODE_Y uses each point's recorded angle, TANGENT faces
/// the next point.
/// </summary>
public enum eOrientationMode
{
	NODE_Y,
	TANGENT
}

/// <summary>
/// One recorded sample of the car's path: height, distance along the track and pitch angle in
/// degrees.
/// </summary>
public class CarPath
{
	public float y;
	public float z;
	public short a;
}

/// <summary>
/// Moves its object through the added points, reaching each point at its time (seconds from the
/// start), on a smooth curve through them (Catmull-Rom). With rotations on, the object also turns
/// from each point's rotation to the next. At the last point it stops and calls the end callback.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
	class SplinePoint
	{
		public Vector3 pos;
		public Quaternion rot;
		public float time;
		public Vector2 ease_in_out;
	}

	List<SplinePoint> points = new List<SplinePoint>();
	float current_time;
	bool is_running;
	bool is_rotations;
	eWrapMode wrap_mode;
	Action end_callback;
	Transform trans;

	public void Reset()
	{
		points.Clear();
		current_time = 0f;
		is_running = false;
		end_callback = null;
	}

	/// <summary>
	/// easeInOut shapes the time on the way from this point to the next: the object speeds up until
	/// the fraction x of the way's time, runs evenly, and slows down after the fraction y. (0, 1)
	/// runs evenly all the way.
	/// </summary>
	public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
	{
		SplinePoint point = new SplinePoint();
		point.pos = pos;
		point.rot = quat;
		point.time = timeInSeconds;
		point.ease_in_out = easeInOut;
		points.Add(point);
	}

	/// <summary>
	/// Closes the path: the object comes back to the first point at joiningPointTime.
	/// </summary>
	public void SetAutoCloseMode(float joiningPointTime)
	{
		if (points.Count > 0)
		{
			AddPoint(points[0].pos, points[0].rot, joiningPointTime, new Vector2(0f, 1f));
		}
	}

	public void StartInterpolation(Action endCallback, bool bRotations, eWrapMode mode)
	{
		end_callback = endCallback;
		is_rotations = bRotations;
		wrap_mode = mode;
		current_time = 0f;
		is_running = points.Count > 0;
		if (is_running)
		{
			trans = transform;
			Place(0, 0f);
		}
	}

	void Update()
	{
		if (!is_running)
		{
			return;
		}

		current_time += Time.deltaTime;
		SplinePoint last = points[points.Count - 1];
		if (current_time >= last.time)
		{
			// The end: the object rests on the last point and the callback runs once.
			Place(points.Count - 1, 0f);
			is_running = false;
			if (end_callback != null)
			{
				end_callback();
			}
			return;
		}

		int i = 0;
		while (i < points.Count - 2 && current_time >= points[i + 1].time)
		{
			i++;
		}
		if (current_time < points[0].time)
		{
			Place(0, 0f);
			return;
		}
		float length = points[i + 1].time - points[i].time;
		float t = length > 0f ? (current_time - points[i].time) / length : 1f;
		Place(i, t);
	}

	/// <summary>
	/// Puts the object on the way from point i to point i + 1 at the time fraction t.
	/// </summary>
	void Place(int i, float t)
	{
		if (trans == null)
		{
			trans = transform;
		}
		if (i >= points.Count - 1)
		{
			trans.position = points[points.Count - 1].pos;
			if (is_rotations)
			{
				trans.rotation = points[points.Count - 1].rot;
			}
			return;
		}

		Vector2 ease = points[i].ease_in_out;
		float s = EaseTime(Mathf.Clamp01(t), Mathf.Clamp01(ease.x), Mathf.Clamp01(ease.y));

		Vector3 p0 = points[Mathf.Max(i - 1, 0)].pos;
		Vector3 p1 = points[i].pos;
		Vector3 p2 = points[i + 1].pos;
		Vector3 p3 = points[Mathf.Min(i + 2, points.Count - 1)].pos;
		trans.position = CatmullRom(p0, p1, p2, p3, s);

		if (is_rotations)
		{
			trans.rotation = Quaternion.Slerp(points[i].rot, points[i + 1].rot, s);
		}
	}

	/// <summary>
	/// Time fraction to way fraction for a speed that rises evenly from 0 until ease_in_end, stays
	/// level, and falls evenly to 0 after ease_out_start; the way covered is the area under that
	/// speed, scaled to 1.
	/// </summary>
	static float EaseTime(float t, float ease_in_end, float ease_out_start)
	{
		if (ease_out_start < ease_in_end)
		{
			ease_out_start = ease_in_end;
		}
		float total = (ease_out_start - ease_in_end) + (ease_in_end + 1f - ease_out_start) * 0.5f;
		if (total <= 0f)
		{
			return t;
		}
		float s;
		if (t < ease_in_end)
		{
			s = t * t / (2f * ease_in_end);
		}
		else if (t <= ease_out_start)
		{
			s = ease_in_end * 0.5f + (t - ease_in_end);
		}
		else
		{
			float rest = 1f - t;
			s = total - rest * rest / (2f * (1f - ease_out_start));
		}
		return s / total;
	}

	/// <summary>
	/// The curve through p1 (s = 0) and p2 (s = 1) whose tangents there point from p0 to p2 and from
	/// p1 to p3.
	/// </summary>
	static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float s)
	{
		float s2 = s * s;
		float s3 = s2 * s;
		return (p1 * 2f + (p2 - p0) * s + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * s2 + (p1 * 3f - p0 - p2 * 3f + p3) * s3) * 0.5f;
	}
}
