// Stand-in for the Unity engine: Camera (a pinhole or orthographic projection from its transform), Light, Projector, FlareLayer, lightmaps and RenderSettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3,
		Nothing = 4
	}

	/// <summary>
	/// Looks along its transform's forward axis. Its picture is Screen.width x Screen.height pixels, or
	/// the size of its targetTexture. Perspective: fieldOfView is the vertical angle. Orthographic:
	/// orthographicSize is half the view's height. Screen/viewport points carry in z the distance in
	/// front of the camera; rays start on the near plane.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera", else null.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (!go || !go.activeInHierarchy || !go.CompareTag("MainCamera"))
						continue;
					foreach (Component c in go.components)
					{
						if (c is Camera cam && cam && cam.enabled)
							return cam;
					}
				}
				return null;
			}
		}

		public int pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		public int pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public float aspect
		{
			get { return pixelHeight > 0 ? pixelWidth / (float)pixelHeight : 1f; }
		}

		/// <summary>Draws nothing.</summary>
		public void Render()
		{
		}

		// Half the view's width and height at one unit in front (perspective) or in all (orthographic).
		float HalfHeight
		{
			get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0); }
		}

		Vector3 CameraToWorld(Vector3 local)
		{
			return transform.position + transform.rotation * local;
		}

		Vector3 WorldToCamera(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight, hw = hh * aspect;
			float x = (position.x * 2f - 1f) * hw, y = (position.y * 2f - 1f) * hh;
			if (orthographic)
				return CameraToWorld(new Vector3(x, y, position.z));
			return CameraToWorld(new Vector3(x * position.z, y * position.z, position.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = WorldToCamera(position);
			float hh = HalfHeight, hw = hh * aspect;
			if (orthographic)
				return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
			if (local.z == 0f)
				return new Vector3(0.5f, 0.5f, 0f);
			return new Vector3((local.x / (local.z * hw) + 1f) * 0.5f, (local.y / (local.z * hh) + 1f) * 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
				return new Ray(origin, transform.rotation * Vector3.forward);
			return new Ray(origin, origin - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		/// <summary>Whether a world box reaches into this camera's view (between the near and far planes).</summary>
		internal bool Sees(Bounds b)
		{
			float hh = HalfHeight, hw = hh * aspect;
			Vector3 lo = b.min, hi = b.max;
			// For each of the six planes, count the corners that lie outside it.
			int[] outside = new int[6];
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
				Vector3 p = WorldToCamera(corner);
				float sx = orthographic ? hw : hw * p.z, sy = orthographic ? hh : hh * p.z;
				if (p.x < -sx) outside[0]++;
				if (p.x > sx) outside[1]++;
				if (p.y < -sy) outside[2]++;
				if (p.y > sy) outside[3]++;
				if (p.z < nearClipPlane) outside[4]++;
				if (p.z > farClipPlane) outside[5]++;
			}
			foreach (int n in outside)
				if (n == 8)
					return false;
			return true;
		}
	}

	public class Light : Behaviour
	{
	}

	public class FlareLayer : Behaviour
	{
	}

	public class Projector : Behaviour
	{
		public float fieldOfView = 60f;
		public float aspectRatio = 1f;
	}

	public class LightmapData
	{
		public Texture2D lightmapColor;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public static class RenderSettings
	{
		public static bool fog;
	}
}
