using UnityEngine;

/// <summary>
/// A ramp that breaks under the car: StartCrush lets its parts fall as loose bodies.
/// </summary>
public class Tramplin : MonoBehaviour
{
	public Rigidbody[] parts = new Rigidbody[0];

	public void StartCrush()
	{
		foreach (Rigidbody part in parts)
		{
			if (part != null)
			{
				part.isKinematic = false;
			}
		}
	}
}
