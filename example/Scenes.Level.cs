using System;
using System.Linq;
using UnityEngine;

// The race's content: what a level scene holds (camera, road, finish, zombies, checkpoints, the finish scene
// objects, a ramp, a boss or pumpkins) and what the menu's race windows hold (the touch buttons, the stars and
// task lines, the help pages).
public static partial class Scenes
{
	public const int level_length = 150;
	// The tutorial's road runs on past its tilt and fuel pages (165 and 305 m, CarController.Tutorial).
	public const int tutorial_length = 330;
	// Each level scene's road length and finish, in the order of level_scenes (the random road and the survival run
	// lay their own): the tutorial's plain gates, a barge, a helicopter, an air balloon, a space rocket, a plane, a
	// tunnel, a forest camp, a forest river, the extreme level's bunker doors, the halloween level's tank, the
	// low-gravity level's gates and the transport level's stop. With a gun, level 2's road shows its ramp page at
	// 393 m and level 3's its zombie boss page at 546 m (CarController.Tutorial): their roads run on to the ramp and
	// the boss.
	static readonly int[] lengths = { tutorial_length, level_length, 440, 600, level_length, level_length, level_length, level_length,
		level_length, 0, 0, level_length, level_length, level_length, level_length };
	static readonly FinishType[] finishes = { FinishType.Gates, FinishType.barge, FinishType.mi6, FinishType.air_balloon, FinishType.space_rocket,
		FinishType.plane_an_72, FinishType.tunnel, FinishType.forest_camp, FinishType.forest_water, FinishType.Gates, FinishType.Gates,
		FinishType.bunker_standart, FinishType.tank, FinishType.Gates, FinishType.transport_mode };

	// A level scene: the car is spawned by Menu.SceneLoaded (RespawnCar), the rest stands here.
	public static void LevelScene(string name)
	{
		new GameObject(name);
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// The random level and the survival run lay their road from parts.
		if (name == "random" || name == "_survive")
		{
			EndlessScene(name == "_survive");
			return;
		}
		// The road: one long box under the car's path.
		int index = Array.IndexOf(level_scenes, name);
		int length = lengths[index];
		GameObject road = Road("road", new Vector3(0, -1, length / 2), new Vector3(10, 1, length + 100));
		// Three zombies on the road (one walking at 40 m, one crawling and one running further on) and a fuel
		// checkpoint every 100 m.
		AddZombie(new Vector3(0, 0, 40));
		AddZombie(new Vector3(0, 0, 120), ZombieType.crawl);
		AddZombie(new Vector3(0, 0, 130), ZombieType.run);
		for (int z = 100; z < length; z += 100)
			CheckpointAt(new Vector3(0, 0, z));
		FinishType type = finishes[index];
		GameObject finish = new GameObject("finish");
		finish.transform.position = new Vector3(0, 0, length);
		finish.AddComponent<BoxCollider>().isTrigger = true;
		Finish script = finish.AddComponent<Finish>();
		script.type = type;
		// The bunker's two doors and the tank's turret wait under animators that the finish switches on.
		if (type == FinishType.bunker_standart || type == FinishType.tank)
			script.anim_1 = Animated(finish, type == FinishType.tank ? "tank" : "door_left");
		if (type == FinishType.bunker_standart)
			script.anim_2 = Animated(finish, "door_right");
		script.obj_for_activate = FinishObject(type, length);
		Engine.FillReferences(script);
		Background(road.GetComponent<Renderer>());
		// The road's obstacles stand on the space rocket's winter level, raced by the flame car.
		if (type == FinishType.space_rocket)
			Obstacles();
		// Level 2's ramp propped on a barrel, which its ramp page has the player shoot; level 3's boss, a tank that
		// takes two shots (its page gives two rounds).
		if (index == 2)
			Add<TramplinBarrel>(Thing("tramplin_barrel", "tramplin_barrel", new Vector3(0, 0, 398)));
		if (index == 3)
			AddZombie(new Vector3(0, 0, 555), ZombieType.tank).health = 2;
		// The pumpkins a halloween level's car crushes.
		if (name.Contains("halloween"))
			foreach (int z in new[] { 60, 70, 80 })
				Thing("pumpkin", "pumpkin", new Vector3(0, 0, z));
	}

	static Animator Animated(GameObject parent, string name)
	{
		Animator anim = Child(parent, name).AddComponent<Animator>();
		anim.enabled = false;
		return anim;
	}

	// A fuel checkpoint: its lamp lights when the car passes.
	static GameObject CheckpointAt(Vector3 position)
	{
		GameObject sign = new GameObject("checkpoint_endless");
		sign.tag = "checkpoint_endless";
		sign.transform.position = position;
		sign.AddComponent<BoxCollider>().isTrigger = true;
		Checkpoint checkpoint = sign.AddComponent<Checkpoint>();
		checkpoint.lamp = Child(sign, "lamp");
		checkpoint.lamp.SetActive(false);
		return sign;
	}

	public static Zombie AddZombie(Vector3 position, ZombieType type = ZombieType.walk)
	{
		GameObject go = new GameObject("zombie_" + type);
		go.tag = "zombie";
		go.transform.position = position;
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<MeshRenderer>();
		Zombie zombie = go.AddComponent<Zombie>();
		zombie.type = type;
		zombie.ztr = go.transform;
		zombie.impulse = 0.2f;
		Engine.FillReferences(zombie);
		zombie.anim.clip = new AnimationClip { name = "walk", length = 1 };
		// The barrel a zombie carries becomes a thrown trigger.
		if (type == ZombieType.with_barrel)
		{
			zombie.barrel.tag = "barrel_throw";
			zombie.barrel.AddComponent<BoxCollider>().enabled = false;
		}
		// Zombies stand idle until a camera sees them.
		zombie.enabled = false;
		ZombiePartsAccessor parts = go.AddComponent<ZombiePartsAccessor>();
		parts.zombie = zombie;
		parts.root_obj = go;
		Engine.FillReferences(parts);
		return zombie;
	}

	// The object a finish of that type sets off, its script switched off until the finish runs it
	// (the airplane's runs by its own trigger).
	public static GameObject FinishObject(FinishType type, int length)
	{
		GameObject go = new GameObject("finish_" + type);
		go.transform.position = new Vector3(0, 0, length + 10);
		MonoBehaviour script;
		switch (type)
		{
			case FinishType.barge:
				script = Add<Barge>(go);
				((Barge)script).finish_stop.position = new Vector3(0, 0, length - 5);
				break;
			case FinishType.mi6:
				go.AddComponent<AudioSource>();
				script = Add<Helicopter>(go);
				break;
			case FinishType.air_balloon:
				script = Add<AirBalloon>(go);
				go.transform.position = new Vector3(0, 10, length + 10);
				// The door stands open at 90 degrees and turns shut.
				((AirBalloon)script).door_trans.localRotation = Quaternion.Euler(0, 0, 90);
				break;
			case FinishType.space_rocket:
				script = Add<SpaceRocket>(go);
				((SpaceRocket)script).big_dust.AddComponent<ParticleSystem>();
				break;
			case FinishType.plane_an_72:
				// The plane stands open on the road just before the finish line; the car drives into it.
				go.transform.position = new Vector3(0, 0, length - 1);
				go.AddComponent<BoxCollider>().isTrigger = true;
				return Add<AirplaneFinish>(go).gameObject;
			case FinishType.tank:
				// The tank's shot waits hidden until it fires.
				go.SetActive(false);
				return go;
			default:
				return go;
		}
		script.enabled = false;
		return go;
	}

	// The services' race content: the zombies' roars, the blood splashes, a killed zombie's parts, the wheels' dust, the camera that takes the race's picture, the gun's targets (the default layer), the zombie prefab the airplane finish spawns and two cars' gear.
	static void RaceData(Main main)
	{
		main.GetComponent<SoundScript>().ZombieRoarClips = new[] { new AudioClip(), new AudioClip() };
		// The airplane's zombies go the car's way, towards the plane (a running zombie turns to face the car).
		main.zombie_run_reverse_prefab = Engine.Prefab(() => AddZombie(Vector3.zero).gameObject);
		// Car 3 (the winter level's) shoots a flame that melts ice and snow. Car 2 carries three fuel canisters in its
		// bed in transport mode; one that falls on the road blows up.
		main.cars[3].prefab.GetComponent<CarController>().weapon_type = Weapon.Fire;
		CarController slogger = main.cars[2].prefab.GetComponent<CarController>();
		for (int i = 0; i < 3; i++)
		{
			GameObject canister = Child(slogger.gameObject, "fuel_canister");
			canister.transform.localPosition = new Vector3(-0.5f + 0.5f * i, 1, -1.2f);
			canister.AddComponent<BoxCollider>();
			canister.AddComponent<Rigidbody>();
			canister.AddComponent<FuelCanisterObstacle>();
			slogger.fuel_canisters.Add(canister.transform);
		}
		// The bed they lie in: a transport mode collider, switched on for it.
		GameObject bed = Child(slogger.gameObject, "bed");
		BoxCollider box = bed.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1, -1.2f);
		box.size = new Vector3(2, 1.5f, 2);
		bed.SetActive(false);
		slogger.colliders_transport = new[] { bed };
		main.blood_small = Engine.Prefab(() => Pooled<SpriteSheetAnimation>("blood_small"));
		main.blood_big = Engine.Prefab(() => Pooled<SpriteSheetAnimation>("blood_big"));
		main.GetComponentInChildren<Screenshoter>().renderCamera_prefab = Engine.Prefab(() => new GameObject("render_camera", typeof(Camera)));
		main.fire_layers = 1;
		main.bullet_trail = Engine.Prefab(() => Pooled<objDestructorTrail>("bullet_trail"));
		main.bullet_impact_ground = Engine.Prefab(() => Pooled<WFX_AutoDestructShuriken>("bullet_impact_ground"));
		main.expl_very_small_fast = Engine.Prefab(() => Pooled<WFX_AutoDestructShuriken>("expl_very_small_fast"));
		main.expl_very_big_fast = Engine.Prefab(() => Pooled<WFX_AutoDestructShuriken>("expl_very_big_fast"));
		main.expl_plus_small = Engine.Prefab(() => Pooled<WFX_AutoDestructShuriken>("expl_plus_small"));
		main.expl_plus_big = Engine.Prefab(() => Pooled<WFX_AutoDestructShuriken>("expl_plus_big"));
		main.wheels_dust = Engine.Prefab(() => new GameObject("wheels_dust", typeof(ParticleSystem)));
		main.magnet_effect = Engine.Prefab(() => new GameObject("magnet_effect", typeof(ParticleSystem)));
		for (int i = 0; i < main.zombie_parts_array.Length; i++)
			main.zombie_parts_array[i] = Engine.Prefab(() => Pooled<ZombieParts>("zombie_parts"));
	}

	// An effect that waits hidden in its pool until the car shows it.
	static GameObject Pooled<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name, typeof(MeshRenderer), typeof(ParticleSystem));
		T effect = Add<T>(go);
		if (effect is objDestructorTrail trail)
			trail.trans = go.transform;
		if (effect is WFX_AutoDestructShuriken shuriken)
		{
			shuriken.trans = go.transform;
			shuriken.OnlyDeactivate = true;
		}
		go.SetActive(false);
		return go;
	}

	// The menu's race windows: touch buttons on the gameplay window, the hints over the race, the help pages
	// and the health value's renderer.
	static void RaceMenu(Menu menu)
	{
		string[] names = { "butt_accel", "butt_fire", "butt_nitro", "butt_pause", "butt_tilt_left", "butt_tilt_right" };
		Button[] buttons = { menu.butt_accel, menu.butt_fire, menu.butt_nitro, menu.butt_pause, menu.butt_tilt_left, menu.butt_tilt_right };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject go = new GameObject(names[i]);
			go.layer = 8;
			go.transform.SetParent(menu.w_gameplay.transform);
			go.transform.position = menu.cam_menu.transform.position + new Vector3(-2.5f + i, -3, 1);
			buttons[i].col = go.AddComponent<BoxCollider>();
			buttons[i].trans = go.transform;
		}
		menu.fuel_nitro_max_scale = 1;
		// Leaving the pause goes back to the race.
		menu.w_pause.back_window = menu.w_gameplay;
		// The hints over the race, one for each HintType, hidden until shown.
		menu.hints_instance = new objDestructorHints[7];
		for (int i = 0; i < menu.hints_instance.Length; i++)
		{
			GameObject go = new GameObject("hint_" + (HintType)i);
			go.transform.SetParent(menu.w_gameplay.transform);
			go.AddComponent<MeshRenderer>();
			menu.hints_instance[i] = Add<objDestructorHints>(go);
			menu.hints_instance[i].type = (HintType)i;
			go.SetActive(false);
		}
		menu.help_items = new HelpItem[8];
		for (int i = 0; i < menu.help_items.Length; i++)
		{
			menu.help_items[i] = new HelpItem { type = (HelpPage)i };
			menu.help_items[i].go = new GameObject("help_page_" + i);
			menu.help_items[i].go.transform.SetParent(menu.w_help.transform);
		}
		// The tutorial's arrows, hidden beside the buttons its first pages teach: throttle, fire, nitro, tilt.
		int[] taught = { 0, 1, 2, 5 };
		for (int i = 0; i < taught.Length; i++)
		{
			GameObject arrow = Child(buttons[taught[i]].trans.gameObject, "tutorial_arrow");
			arrow.transform.localPosition = Vector3.up;
			arrow.AddComponent<TutorialArrowAnim>();
			arrow.SetActive(false);
			menu.help_items[i].arrow_go = arrow;
		}
		menu.car_hp_value.gameObject.AddComponent<MeshRenderer>();
	}

	// A player's tap on that very button: it stands in front of the menu camera on the menu's raycast layer
	// while a touch begins and ends on it, then goes back to its place and layer. A button off screen, scaled to
	// nothing, or whose collider is missing or switched off, is not tapped.
	public static void Tap(GameObject button)
	{
		Collider col = button.GetComponent<Collider>();
		if (!button.activeInHierarchy || col == null || !col.enabled || button.transform.lossyScale == Vector3.zero)
		{
			Console.WriteLine("no such button on screen: " + button.name);
			return;
		}
		int layer = button.layer;
		button.layer = 8;
		Camera cam = Menu.I.cam_menu;
		Vector3 place = button.transform.position;
		button.transform.position = cam.transform.position + cam.transform.forward * 1.0f;
		Vector2 point = cam.WorldToScreenPoint(button.transform.position);
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
		Engine.Frame();
		if (button)
		{
			button.transform.position = place;
			button.layer = layer;
		}
	}

	// A finger put down on the named race button and held there (Release lifts it).
	public static void Hold(string button)
	{
		GameObject go = GameObject.Find(button);
		// No race on screen, no button to hold.
		if (go != null)
			Input.SetTouches(new Touch { position = Menu.I.cam_menu.WorldToScreenPoint(go.transform.position), phase = TouchPhase.Began });
	}

	public static void Release()
	{
		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++)
			touches[i].phase = TouchPhase.Ended;
		Input.SetTouches(touches);
	}

	// The physics' part, played by the host: while a finger holds the throttle, the started car rolls on along the
	// road at speed (metres a second) for the frames, with the loose bodies lying in it (inside its box colliders),
	// and each trigger it reaches gets OnTriggerEnter both ways (the car's and the trigger's), as the engine sends
	// them.
	public static void Drive(int frames, float speed = 20f)
	{
		Hold("butt_accel");
		for (int i = 0; i < frames; i++)
		{
			CarController car = CarController.I;
			if (car != null && CarController.is_started && !CarController.is_gameover)
			{
				float from = car.mytrans.position.z;
				Vector3 step = car.mytrans.forward * speed * Time.deltaTime;
				BoxCollider[] holds = car.GetComponentsInChildren<BoxCollider>();
				foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
					if (!body.isKinematic && body != car.rig && holds.Any(box => box.enabled && box.bounds.ClosestPoint(body.transform.position) == body.transform.position))
						body.transform.position += step;
				car.rig.velocity = car.mytrans.forward * speed;
				car.mytrans.position += step;
				float to = car.mytrans.position.z;
				foreach (Collider col in UnityEngine.Object.FindObjectsOfType<Collider>())
					if (col.isTrigger && col.enabled && col.gameObject.activeInHierarchy && from < col.bounds.min.z && to >= col.bounds.min.z)
					{
						car.SendMessage("OnTriggerEnter", col);
						col.SendMessage("OnTriggerEnter", car.GetComponentInChildren<Collider>(), SendMessageOptions.DontRequireReceiver);
					}
			}
			Engine.Frame();
		}
		Release();
		Engine.Frame();
	}
}
