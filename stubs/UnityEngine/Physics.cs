// Stand-in for the Unity engine: the Physics queries (rays against collider boxes) and RaycastHit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider m_collider;
		Vector3 m_point;
		Vector3 m_normal;
		float m_distance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_collider = collider;
			m_point = point;
			m_normal = normal;
			m_distance = distance;
		}

		public Collider collider
		{
			get { return m_collider; }
		}

		public Vector3 point
		{
			get { return m_point; }
			set { m_point = value; }
		}

		public Vector3 normal
		{
			get { return m_normal; }
			set { m_normal = value; }
		}

		public float distance
		{
			get { return m_distance; }
			set { m_distance = value; }
		}
	}

	// Rays are tested against the world bounds box of every enabled collider on an active object.
	public static class Physics
	{
		static Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity
		{
			get { return s_gravity; }
			set { s_gravity = value; }
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			RaycastHit hitInfo;
			return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hitInfo;
			return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
		}

		// Nearest hit wins. A ray that starts inside a box does not hit that box.
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length == 0f)
			{
				return false;
			}
			Vector3 dir = direction * (1f / length);
			bool found = false;
			float nearest = maxDistance;
			// Each collider is tested as its axis-aligned bounds box, whatever its shape. A ray
			// through an empty corner of a sphere or capsule's box still hits, and the normal is
			// always a box face. Unity, by contrast, tests each collider's real shape and gives
			// that surface's normal.
			foreach (Collider col in Object.FindObjectsOfType<Collider>())
			{
				if (!col.enabled || !col.gameObject.activeInHierarchy)
				{
					continue;
				}
				if ((layerMask & (1 << col.gameObject.layer)) == 0)
				{
					continue;
				}
				float distance;
				Vector3 normal;
				if (!HitBox(col.bounds, origin, dir, out distance, out normal) || distance > nearest)
				{
					continue;
				}
				if (found && distance == nearest)
				{
					continue;
				}
				found = true;
				nearest = distance;
				hitInfo = new RaycastHit(col, origin + dir * distance, normal, distance);
			}
			return found;
		}

		// Slab test against an axis-aligned box; the normal is the face the ray enters through.
		static bool HitBox(Bounds box, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 min = box.min;
			Vector3 max = box.max;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			int enterAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (d == 0f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > enter)
				{
					enter = t1;
					enterAxis = axis;
				}
				if (t2 < exit)
				{
					exit = t2;
				}
			}
			if (enterAxis < 0 || enter < 0f || enter > exit)
			{
				return false;
			}
			distance = enter;
			float sign = (enterAxis == 0 ? dir.x : enterAxis == 1 ? dir.y : dir.z) > 0f ? -1f : 1f;
			normal = enterAxis == 0 ? new Vector3(sign, 0f, 0f) : enterAxis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			return true;
		}
	}
}
