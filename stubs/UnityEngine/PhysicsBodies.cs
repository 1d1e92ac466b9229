// Stand-in for the Unity engine: Rigidbody, ForceMode, RigidbodyInterpolation, Collision and ContactPoint.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1
	}

	// Bodies are not simulated: forces change the held velocities once and nothing moves them.
	public class Rigidbody : Component
	{
		Vector3 m_velocity = Vector3.zero;
		Vector3 m_angularVelocity = Vector3.zero;
		Vector3 m_centerOfMass = Vector3.zero;
		float m_mass = 1f;
		float m_drag;
		float m_maxAngularVelocity = 7f;
		bool m_isKinematic;
		bool m_sleeping;
		RigidbodyInterpolation m_interpolation = RigidbodyInterpolation.None;

		public Vector3 velocity
		{
			get { return m_velocity; }
			set { m_velocity = value; }
		}

		public Vector3 angularVelocity
		{
			get { return m_angularVelocity; }
			set { m_angularVelocity = value; }
		}

		public Vector3 centerOfMass
		{
			get { return m_centerOfMass; }
			set { m_centerOfMass = value; }
		}

		public float mass
		{
			get { return m_mass; }
			set { m_mass = value; }
		}

		public float drag
		{
			get { return m_drag; }
			set { m_drag = value; }
		}

		public float maxAngularVelocity
		{
			get { return m_maxAngularVelocity; }
			set { m_maxAngularVelocity = value; }
		}

		public bool isKinematic
		{
			get { return m_isKinematic; }
			set { m_isKinematic = value; }
		}

		public RigidbodyInterpolation interpolation
		{
			get { return m_interpolation; }
			set { m_interpolation = value; }
		}

		/// <summary>
		/// Reads and writes the Transform at once; in Unity, Rigidbody.position is the physics
		/// body's own position, carried to the Transform at the next physics step.
		/// </summary>
		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// Moves the Transform at once, where Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_isKinematic)
			{
				return;
			}
			m_velocity += Change(force, mode);
			m_sleeping = false;
		}

		// Torque is applied as if the inertia equalled the mass.
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (m_isKinematic)
			{
				return;
			}
			m_angularVelocity += Change(torque, mode);
			if (m_angularVelocity.magnitude > m_maxAngularVelocity)
			{
				m_angularVelocity = m_angularVelocity.normalized * m_maxAngularVelocity;
			}
			m_sleeping = false;
		}

		// A push away from the explosion centre, falling off to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius || distance == 0f)
			{
				return;
			}
			AddForce(away * (explosionForce * (1f - distance / explosionRadius) / distance), ForceMode.Force);
		}

		public void Sleep()
		{
			m_sleeping = true;
		}

		public void WakeUp()
		{
			m_sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_sleeping;
		}

		Vector3 Change(Vector3 amount, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					return amount * (Time.fixedDeltaTime / m_mass);
				case ForceMode.Acceleration:
					return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse:
					return amount * (1f / m_mass);
				default:
					return amount;
			}
		}
	}

	public struct ContactPoint
	{
		/// <summary>
		/// Nothing in this stub assigns m_point, so point stays zero, where Unity fills in the
		/// contact's world position.
		/// </summary>
		Vector3 m_point;

		public Vector3 point
		{
			get { return m_point; }
		}
	}

	// What a collision message carries: the other object and the contact points.
	public class Collision
	{
		GameObject m_gameObject;
		ContactPoint[] m_contacts;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public ContactPoint[] contacts
		{
			get { return m_contacts; }
		}
	}
}
