using UnityEngine;

/// <summary>
/// A loop ramp; Activate plays its animation when the car enters it.
/// </summary>
public class TramplinCircle : MonoBehaviour
{
	public Animation anim;

	public void Activate()
	{
		if (anim != null)
		{
			anim.Play();
		}
	}
}
