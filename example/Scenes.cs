using System;
using UnityEngine;

// The scenes the game loads, built as the saved scenes would hold them: the game's own components, their
// references filled with blank objects by the engine's helper, and the content a job needs (cars, levels,
// shop items) as plain input. Build order: loader 0, boot 1, garage 2, then the levels.
public static partial class Scenes
{
	public static readonly string[] level_scenes = { "lvl_1", "lvl_2", "lvl_3" };

	public static void Register()
	{
		Engine.Reset();
		Resources.Register("MainMenu", new MainMenu { scrt = "local", gggl = "" });
		Resources.Register("_MainData", Engine.Prefab(MainData));
		Engine.AddScene("loader", Loader);
		Engine.AddScene("boot", () => new GameObject("boot").AddComponent<LoadMainMenuWhenStart>());
		Engine.AddScene("garage", Garage);
		foreach (string name in level_scenes)
			Engine.AddScene(name, () => new GameObject(name));
	}

	// Adds a component and fills its unassigned references.
	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Engine.FillReferences(c);
		return c;
	}

	// The data prefab that Menu instantiates: the game's services.
	static GameObject MainData()
	{
		GameObject data = new GameObject("_MainData");
		Main main = data.AddComponent<Main>();
		// Cars 0..8 are the garage's, car 9 the tutorial's.
		main.cars = new Car[10];
		for (int i = 0; i < main.cars.Length; i++)
			main.cars[i] = new Car { name = "car_" + i, price = i * 5000, upgrades_koef = 1.0f, is_tutorial_car = i == 0 || i == 9, prefab = CarPrefab(i) };
		Engine.FillReferences(main);
		Add<SoundScript>(data).RaceMusicClip = new[] { AudioClip.Create("race_music", 44100, 1, 44100, false) };
		Add<Fuel>(data);
		Add<BridgePHP>(data);
		Add<Translate>(data);
		Add<AdMangager>(data);
		Add<Purchaser>(data);
		Add<MyNotifications>(data);
		Add<Screenshoter>(new GameObject("Screenshoter")).transform.SetParent(data.transform);
		Add<ReplayController>(data);
		Add<RatingController>(data);
		return data;
	}

	static GameObject CarPrefab(int id)
	{
		return Engine.Prefab(() =>
		{
			GameObject car = new GameObject("car_" + id);
			car.AddComponent<Rigidbody>();
			car.AddComponent<AudioSource>();
			CarController controller = car.AddComponent<CarController>();
			controller.wheel_low = Blanks(car, "wheel_low", 4);
			controller.wheel_middle = Blanks(car, "wheel_middle", 4);
			controller.wheel_top = Blanks(car, "wheel_top", 4);
			Engine.FillReferences(controller);
			return car;
		});
	}

	public static GameObject[] Blanks(GameObject parent, string name, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = new GameObject(name + "_" + i);
			list[i].transform.SetParent(parent.transform);
		}
		return list;
	}

	// The garage's upgrades (named by their buy buttons, as the code reads them) and decals.
	static ShopItem[] ShopItems(Menu menu)
	{
		string[] buttons = { "wh", "fuel", "gun", "nit", "arm", "d_0", "d_1", "d_2", "d_3" };
		ShopItem[] items = new ShopItem[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject go = new GameObject("item_" + buttons[i]);
			go.transform.SetParent(menu.w_garage.transform);
			ShopItem item = go.AddComponent<ShopItem>();
			item.is_decal = buttons[i].StartsWith("d_");
			item.decal_id = item.is_decal ? i - 5 : 0;
			item.price = item.is_decal ? new[] { 1000 } : new[] { 100, 250, 500, 1000, 2000 };
			item.buy_button = new GameObject(buttons[i]);
			item.buy_button.transform.SetParent(go.transform);
			item.trans = go.transform;
			Engine.FillReferences(item);
			items[i] = item;
		}
		return items;
	}

	static Level AddLevel(Menu menu, int id)
	{
		GameObject go = new GameObject("lvl_" + id);
		go.transform.SetParent(menu.w_map.transform);
		Level level = go.AddComponent<Level>();
		level.id = id;
		level.scene_id = level_scenes[Mathf.Min(id, level_scenes.Length - 1)];
		level.translate_key = "LVL_" + id;
		Engine.FillReferences(level);
		return level;
	}

	static void Loader()
	{
		GameObject go = new GameObject("Menu");
		Menu menu = go.AddComponent<Menu>();
		Camera cam = new GameObject("cam_menu").AddComponent<Camera>();
		cam.transform.SetParent(go.transform);
		cam.transform.position = new Vector3(0, 0, -10);
		cam.orthographic = true;
		menu.cam_menu = cam;
		Engine.FillReferences(menu);
		menu.levels = new Level[4];
		for (int i = 0; i < menu.levels.Length; i++)
			menu.levels[i] = AddLevel(menu, i);
		for (int i = 1; i < menu.levels.Length; i++)
			menu.levels[i].unlocked_after_lvl = menu.levels[i - 1];
		menu.shop_items = ShopItems(menu);
		// Left unset in the scene: their back buttons return to the window they were opened from.
		menu.w_help.back_window = menu.w_achiements.back_window = null;
	}

	static void Garage()
	{
		new GameObject("garage");
	}

	// A player's tap on the named menu button: the button stands in front of the menu camera with a collider
	// on the menu's raycast layer, and a touch begins and ends on it.
	public static void Tap(string button)
	{
		GameObject go = GameObject.Find(button);
		if (go == null)
		{
			WindowGUI window = WindowGUI.current_child ?? WindowGUI.current;
			go = new GameObject(button);
			if (window != null)
				go.transform.SetParent(window.transform);
		}
		if (go.GetComponent<Collider>() == null)
			go.AddComponent<BoxCollider>();
		go.layer = 8;
		Camera cam = Menu.I.cam_menu;
		Vector3 old_position = go.transform.position;
		go.transform.position = cam.transform.position + cam.transform.forward * 1.0f;
		Vector2 point = cam.WorldToScreenPoint(go.transform.position);
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
		Engine.Frame();
		// The button goes back, so it does not stand in front of the next one tapped.
		if (go)
			go.transform.position = old_position;
	}
}
