// Stand-in for the Unity engine: colliders (Collider, BoxCollider, WheelCollider and its helper structs).
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_enabled = true;
		bool m_isTrigger;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_isTrigger; }
			set { m_isTrigger = value; }
		}

		// World-space box: an axis-aligned box around the collider's local box.
		public Bounds bounds
		{
			get { return WorldBox(LocalCenter, LocalSize); }
		}

		// A plain collider (mesh and the like) counts as a unit box at its transform.
		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 LocalSize
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Vector3 half = new Vector3(localSize.x * scale.x, localSize.y * scale.y, localSize.z * scale.z) * 0.5f;
			Quaternion rot = t.rotation;
			Vector3 ax = rot * new Vector3(half.x, 0f, 0f);
			Vector3 ay = rot * new Vector3(0f, half.y, 0f);
			Vector3 az = rot * new Vector3(0f, 0f, half.z);
			Vector3 ext = new Vector3(
				System.Math.Abs(ax.x) + System.Math.Abs(ay.x) + System.Math.Abs(az.x),
				System.Math.Abs(ax.y) + System.Math.Abs(ay.y) + System.Math.Abs(az.y),
				System.Math.Abs(ax.z) + System.Math.Abs(ay.z) + System.Math.Abs(az.z));
			return new Bounds(t.TransformPoint(localCenter), ext * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_center = Vector3.zero;
		Vector3 m_size = new Vector3(1f, 1f, 1f);

		public Vector3 center
		{
			get { return m_center; }
			set { m_center = value; }
		}

		public Vector3 size
		{
			get { return m_size; }
			set { m_size = value; }
		}

		internal override Vector3 LocalCenter
		{
			get { return m_center; }
		}

		internal override Vector3 LocalSize
		{
			get { return m_size; }
		}
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point;
	}

	// Wheels are not simulated: the values set here are only held.
	public class WheelCollider : Collider
	{
		float m_motorTorque;
		float m_brakeTorque;
		float m_radius = 0.5f;
		float m_mass = 20f;
		float m_suspensionDistance = 0.3f;
		JointSpring m_suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f };
		WheelFrictionCurve m_forwardFriction = new WheelFrictionCurve { stiffness = 1f };

		public float motorTorque
		{
			get { return m_motorTorque; }
			set { m_motorTorque = value; }
		}

		public float brakeTorque
		{
			get { return m_brakeTorque; }
			set { m_brakeTorque = value; }
		}

		public float radius
		{
			get { return m_radius; }
			set { m_radius = value; }
		}

		public float mass
		{
			get { return m_mass; }
			set { m_mass = value; }
		}

		public float suspensionDistance
		{
			get { return m_suspensionDistance; }
			set { m_suspensionDistance = value; }
		}

		public JointSpring suspensionSpring
		{
			get { return m_suspensionSpring; }
			set { m_suspensionSpring = value; }
		}

		public WheelFrictionCurve forwardFriction
		{
			get { return m_forwardFriction; }
			set { m_forwardFriction = value; }
		}

		// The wheel is a ball of its radius at the transform.
		internal override Vector3 LocalSize
		{
			get { return new Vector3(m_radius * 2f, m_radius * 2f, m_radius * 2f); }
		}

		// The wheel is not simulated: it hangs at full suspension droop.
		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			Transform t = transform;
			pos = t.position - t.up * m_suspensionDistance;
			quat = t.rotation;
		}

		// The wheel touches what lies under it within its suspension travel and radius (other wheels and
		// triggers aside), as the engine's wheel probe finds the ground.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			RaycastHit ground;
			if (!enabled || !Physics.Raycast(transform.position, -transform.up, out ground, m_suspensionDistance + m_radius, ~(1 << gameObject.layer))
				|| ground.collider.isTrigger)
				return false;
			hit.collider = ground.collider;
			hit.point = ground.point;
			return true;
		}
	}
}
