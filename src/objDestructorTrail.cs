/*
 * Shows a trail for timeToDestruct seconds after PlayTrail and moves it along
 * CarController.fire_direction at 80 units per second.
 */
using UnityEngine;

public class objDestructorTrail : MonoBehaviour 
{
	public float timeToDestruct = 0.4f; 
	private float curTime;
	public Transform trans;
	
	[HideInInspector]
	public GameObject explosion;

	public void PlayTrail()
	{
		curTime = 0f;
		gameObject.SetActive(true);
	}

	// Update is called once per frame
	void Update () 
	{
		curTime += Time.deltaTime;
		if(curTime > timeToDestruct)
		{
			gameObject.SetActive(false);
		}
		
		// The trail moves while no hit point is set (the zero vector) or while it is still short
		// of the hit point's z.
		if(CarController.hit_point == Vector3.zero || trans.position.z < CarController.hit_point.z)
		{
			trans.Translate(CarController.fire_direction * 80f * Time.deltaTime);
		}
	}
}
