/*
 * Every two seconds, enables road parts less than 120 units ahead of the car and disables parts
 * further ahead or more than 220 units behind. The last part is never disabled for being behind.
 */
using UnityEngine;

public class RoadManager : MonoBehaviour 
{
	public Transform[] road_parts;
	float lastUpdateTime;
	float curDelay = 2f;
	
	void Start () 
	{
		CheckRoads ();
	}
	void CheckRoads ()
	{
		if (CarController.I != null)
		{
			for (int i = 0; i < road_parts.Length; i++)
			{
				if (road_parts[i] != null)
				{
					float road_z = road_parts[i].position.z;
					float pl_z = CarController.I.mytrans.position.z;
					float dz = road_z - pl_z;
					// Parts 0 to 120 ahead are shown, parts 120 or more ahead are hidden, and
					// parts up to 220 behind keep their current state.
					if (dz > 0)
					{
						if (dz < 120)
						{
							if (!road_parts[i].gameObject.activeSelf)
								road_parts[i].gameObject.SetActive (true);
						}
						else
						{
							if (road_parts[i].gameObject.activeSelf)
								road_parts[i].gameObject.SetActive (false);
						}
						
					}
					else
					{
						// The last part in the array stays as it is however far behind the car it
						// falls.
						if (dz < -220f && i < road_parts.Length - 1)
						{
							if (road_parts[i].gameObject.activeSelf)
								road_parts[i].gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}
	void Update ()
	{
		// lastUpdateTime starts at 0, so the first check after the one in Start runs once game
		// time passes 2 seconds.
		if (Time.time - lastUpdateTime > curDelay)
		{
			CheckRoads ();
			lastUpdateTime = Time.time;
		}
	}
}
