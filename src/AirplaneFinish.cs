using UnityEngine;

public class AirplaneFinish : MonoBehaviour
{
	Transform trans;
	public Transform door_trans; // дверка аэроплана
	public Transform plane_trans; // весь объект самолета
	public GameObject collider_lock_car; // объект на пути убегающего вперед авто (чтобы игрок не догнал его же и не убил зомби)
	public Transform collider_stop_zombie; // коллайдер, при пересечении которого остановятся незомбифицированные зомби, если не подобрался бензин
	public Transform[] wheels; // колеса, которые будут проворачиваться

	Transform trans_first_zombie; // пересекает спавн зомби
	
	// создание зомби
	int count_zombies = 5; // кол-во
	GameObject[] zombies_instances; // объекты
	Zombie[] zombies_instances_script; // скрипт зомби на префабе
	
	bool is_success;
	bool is_animation;
	bool is_zombie_change_anim;
	float plane_speed = 1;

	// метка следя за которой прекращится уровень через макс.время
	bool is_timer;
	float timer;
	bool is_show_blood;

	void Start()
	{
		trans = transform;
	}

	void OnTriggerEnter(Collider other)
	{
		// Any trigger entering counts; success needs at least one fuel canister collected.
		is_success = CarController.fuel_canister_count >= 1; // бензин куролеса

		if (!is_success)
		{
			RespawnZombies();
		}
		else
		{
			is_animation = true;
			
			RespawnZombies();
			ZombieChangeSpeed(); // скорость зомби увеличивается, чтобы подгнаться под колучство кадров анимации машинки
		}

		// больше не учитываем коллизию, пока аэроплан не улетит
		Collider col = gameObject.GetComponent<Collider>();
		// Disabling the trigger makes the outcome decided once per activation.
		if(col != null) col.enabled = false;
		
		is_timer = true;
	}

	void Update()
	{
		if (is_success)
		{
			if (is_animation && door_trans != null)
			{
				if (door_trans.rotation.eulerAngles.x > 350 || door_trans.rotation.eulerAngles.x < 30)
				{
					// вращение двери
					door_trans.Rotate(door_trans.right * Time.deltaTime * 20);
				}
			}

			// начало анимации ударения зомби
			if (!is_zombie_change_anim)
			{
				if (trans_first_zombie != null)
				{
					// The zombie scene starts when the first spawned zombie comes within 5 units
					// of this object.
					if ((trans.position - trans_first_zombie.position).magnitude < 5)
					{
						is_zombie_change_anim = true;
						
						// активировать коллайдер, стоящий на пути убегающего вперед авто - чтобы игрок не догнал его же и не убил зомби
						if (collider_lock_car != null) collider_lock_car.SetActive(true);
						
						// уничтожение FuelCanister - они не дают уничтожить аэроплан
						if(CarController.I != null) CarController.I.DestroyFuelCanisters();
					}
				}
			}
			else
			{
				plane_trans.Translate(Vector3.forward * Time.deltaTime * plane_speed);
				// The plane accelerates by 1 unit per second every second, and the wheel spin
				// scales with that speed.
				plane_speed += Time.deltaTime;
				// вращение колес
	            foreach (Transform tr in wheels)
	            {
	                if (tr != null) tr.Rotate(tr.right * Time.deltaTime * plane_speed * 80);
	            }
			}
		}
		else
		{
			// уничтожение зомби, путь которых пересек коллайдер
			if (collider_stop_zombie != null && zombies_instances_script != null)
			{
				for (int i = 0; i < zombies_instances_script.Length; i++)
				{
					if (zombies_instances_script[i] != null)
					{
						// On failure, zombies that get within 2 units of the stop marker are
						// destroyed.
						if ((collider_stop_zombie.position - zombies_instances_script[i].ztr.position).magnitude < 2)
						{
							Destroy(zombies_instances_script[i].ztr.gameObject);
						}
					}
				}
			}
		}

		// метка, таймер
		if(is_timer)
		{
			timer += Time.deltaTime;
			// After 15 seconds the whole finish object is deactivated, which also stops this
			// Update.
			if(timer > 15)
			{
				gameObject.SetActive(false);
			}
			
			// если проигрыш, а подсказка с кровью еще не была показана - показать
			if(!is_success && !is_show_blood && timer > 6)
			{
				is_show_blood = true;
				
				if(CarController.I != null)
				{
					// The flag is raised only around this call so the blood hint is allowed to
					// appear on game over.
					Main.allow_to_show_hint_on_gameover = true;
					CarController.I.ShowHint(string.Empty, HintType.blood);
					Main.allow_to_show_hint_on_gameover = false;
				}
			}
		}
	}

	void RespawnZombies()
	{
		if(CarController.I != null)
		{
			
			zombies_instances = new GameObject[count_zombies];
			zombies_instances_script = new Zombie[count_zombies];
			for (int i = 0; i < zombies_instances.Length; i++)
			{
				// Zombies spawn in a line behind the car, 20, 22, 24 units and so on, each with up
				// to one unit of random sideways jitter.
				zombies_instances[i] = Instantiate(Main.I.zombie_run_reverse_prefab, CarController.I.mytrans.position - Vector3.forward * (20 + i * 2) + Vector3.right * Random.Range(-1f, 1f), Main.I.zombie_run_reverse_prefab.transform.rotation);
                if (i == 0 && zombies_instances[i] != null)
                {
                    trans_first_zombie = zombies_instances[i].transform;
                }
				// Later loops rely on this array; a prefab without a Zombie component leaves a
				// null entry here.
				zombies_instances_script[i] = zombies_instances[i].GetComponentInChildren<Zombie>();

                Collider cld = zombies_instances[i].GetComponentInChildren<Collider>();
                if (cld != null) cld.enabled = false; // объекты неподвижны, чтобы игрок их не задел
			}
		}
	}

	void ZombieChangeAnimation()
	{
		foreach (Zombie zs in zombies_instances_script)
        {
            zs.anim.CrossFade("walk");
        }
	}

	void ZombieChangeSpeed()
	{
		foreach (Zombie zs in zombies_instances_script)
        {
            zs.speed = 4;
        }
	}
}
