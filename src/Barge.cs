using UnityEngine;

public class Barge : MonoBehaviour
{
	Transform trans;
	public Transform door_trans; // дверка аэроплана
	public GameObject collider_kostyl; // коллайдер стена за этим обЪектом - он спрашивает разрешения уничтожиться, когда аэроплан улетит подальше
	
	// скрипт на финише, дфет стоп как только авто окажется напротив-посередине платформы
	public Transform finish_stop;
	
	float timer;
	bool is_animate;

	void Start()
	{
		trans = transform;
	}
	
    void Update()
    {
		// начало движения
		if(!is_animate)
		{
			if(CarController.I != null)
			{
				// Movement begins once the car passes the z of the stop marker.
				if(CarController.I.mytrans.position.z > finish_stop.position.z)
				{
					is_animate = true;
				}
			}
		}

		if(is_animate)
		{
			// аэроплан летит
			trans.Translate(trans.forward * 2 * Time.deltaTime, Space.World);

			// дверка
            if (door_trans.eulerAngles.z < 360 && door_trans.eulerAngles.z > 260)
            {
                door_trans.Rotate(trans.forward * 30 * Time.deltaTime);
            }

			// если перепригнул - объект-кракозяба для невозможности перепрыжки аэроплана
			if(collider_kostyl && !collider_kostyl.activeSelf)
			{
				if(CarController.I != null)
				{
					Vector3 kostyl_pos = collider_kostyl.transform.position;
					// The blocker is placed 3 units behind the car so the player cannot get back
					// over the barge.
					kostyl_pos.z = CarController.I.mytrans.position.z - 3;
					collider_kostyl.transform.position = kostyl_pos;
				}
				collider_kostyl.SetActive(true);
			}
		}
    }
}
