/*
 * Counts time since start and, once timeToDestruct is exceeded, stops the particle emitter if one
 * is assigned and otherwise destroys the object. Bird objects are deactivated at start; while
 * active they follow the car's z position and climb.
 */
using UnityEngine;

public class objDestructor : MonoBehaviour 
{
	public bool is_bird = false;
	public ParticleEmitter part_emmiter;
	private float curTime;
	private Transform trans;
	private float start_height;
	public float timeToDestruct = 0.1f;

	void OnDrawGizmos()
	{
		if(is_bird)
		Gizmos.DrawCube(transform.position, new Vector3(1f,1f,1f));
	}	
	
	void Start()
	{
		if(is_bird)
		{
			trans = transform;
			start_height = trans.position.y;
			gameObject.SetActive(false);
		}
	
		if(part_emmiter != null)
		{
			part_emmiter.Emit(10);
		}
	}
	// Update is called once per frame
	void LateUpdate() 
	{
		if(is_bird)
		{
			if(CarController.I != null)
			{
				float new_height = 0f;
				if(curTime > 7f)
				{
					// The climb starts after 7 s and reaches 15 units at 9 s. For example, curTime
					// 8 gives (8-7)/2 = 0.5, which puts the object 7.5 above its start height.
					new_height = Mathf.Lerp(0f, 15f, (curTime - 7f)/2f);
				}
				trans.position = new Vector3(0f, start_height + new_height, CarController.I.mytrans.position.z);
			}
		}

		curTime += Time.deltaTime;
		if(curTime > timeToDestruct)
		{
			if(part_emmiter != null)
			{
				part_emmiter.emit = false;
			}
			else
			Destroy(gameObject);
		}

	}
}
