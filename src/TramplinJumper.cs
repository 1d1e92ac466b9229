using UnityEngine;

/// <summary>
/// A jump pad that throws the car up; Activate plays its animation, and CarController shows
/// explosions at the two pivots.
/// </summary>
public class TramplinJumper : MonoBehaviour
{
	public Animation anim;
	public Transform expl_pivot_1;
	public Transform expl_pivot_2;

	public void Activate()
	{
		if (anim != null)
		{
			anim.Play();
		}
	}
}
