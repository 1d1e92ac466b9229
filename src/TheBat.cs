using UnityEngine;

/// <summary>
/// A bat carrying a pumpkin. It waits disabled, as the scene leaves it; when the car hits it or its
/// pumpkin, CarController enables it and it flies off along fly_direction at speed, and is gone after
/// life_time seconds.
/// </summary>
public class TheBat : MonoBehaviour
{
	public Vector3 fly_direction = new Vector3(0f, 1f, 1f);
	public float speed = 5f;
	public float life_time = 3f;

	float fly_time;

	void Update()
	{
		transform.Translate(fly_direction.normalized * speed * Time.deltaTime, Space.World);
		fly_time += Time.deltaTime;
		if (fly_time >= life_time)
		{
			Destroy(gameObject);
		}
	}
}
