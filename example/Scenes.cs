using System;
using UnityEngine;

// The scenes the game loads, built as the saved scenes would hold them: the game's own components, their
// references filled with blank objects by the engine's helper, and the content a job needs (cars, levels,
// shop items) as plain input. Build order: loader 0, boot 1, garage 2, then the levels.
public static partial class Scenes
{
	public static readonly string[] level_scenes = { "lvl_1", "lvl_2", "lvl_3", "lvl_4", "lvl_5", "lvl_6", "lvl_7", "lvl_8", "lvl_9", "random", "_survive",
		"extreme_1", "halloween_1", "halloween_9", "transport_1" };
	// The map's levels in the order of level_scenes: the id the game keys each by (its saves, kind and car) and the
	// place in that list of the plain level it opens after. Ids 0-8 are plain (0 the tutorial; level n opens car n
	// and is raced with car n - 1), 9 the random road, 10 the survival run (car 7's), 13 extreme (car 0's), 21
	// halloween (car 0's), 29 the low-gravity halloween level (car 8's), 30 transport (car 2's).
	public static readonly int[] level_ids = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 13, 21, 29, 30 };
	static readonly int[] opened_after = { -1, 0, 1, 2, 3, 4, 5, 6, 7, 1, 8, 1, 1, 8, 2 };

	public static void Register()
	{
		Engine.Reset();
		Resources.Register("MainMenu", new MainMenu { scrt = "local", gggl = "" });
		Resources.Register("_MainData", Engine.Prefab(MainData));
		Engine.AddScene("loader", Loader);
		Engine.AddScene("boot", () => new GameObject("boot").AddComponent<LoadMainMenuWhenStart>());
		Engine.AddScene("garage", Garage);
		foreach (string name in level_scenes)
			Engine.AddScene(name, () => LevelScene(name));
		RegisterStory();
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
		// Cars 0..8 are the garage's (each sold once the level of its id holds points), car 9 the tutorial's. The
		// random road is three parts long (the fewest the code lays), with a fuel checkpoint on each.
		main.cars = new Car[10];
		for (int i = 0; i < main.cars.Length; i++)
			main.cars[i] = new Car { name = "car_" + i, price = i == 0 ? 1000 : i * 5000, upgrades_koef = 1.0f, is_tutorial_car = i == 0 || i == 9, prefab = CarPrefab(i),
				random_lvl_max_parts = 3 };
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
		Add<ControllerTool>(data);
		RaceData(main);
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
			// The decals, off until a saved one is set.
			controller.decals = new Decal[2];
			for (int i = 0; i < controller.decals.Length; i++)
			{
				controller.decals[i] = Renderers(car, "decal", 1)[0].gameObject.AddComponent<Decal>();
				controller.decals[i].gameObject.SetActive(false);
			}
			controller.decals_textures = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			controller.min_fuel = 600;
			controller.max_fuel = 1500;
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

	// The garage's upgrades (named by their buy buttons, as the code reads them) and decals, with the text table's
	// keys of their names (and of their descriptions, the name's key with "_DESC").
	static ShopItem[] ShopItems(Menu menu)
	{
		string[] buttons = { "wh", "fuel", "gun", "nit", "arm", "d_0", "d_1", "d_2", "d_3" };
		string[] keys = { "UPGRADE_WHEELS", "UPGRADE_FUEL", "UPGRADE_GUN", "UPGRADE_NITRO", "UPGRADE_ARMOR", "DECAL", "DECAL", "DECAL", "DECAL" };
		ShopItem[] items = new ShopItem[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject go = new GameObject("item_" + buttons[i]);
			ShopItem item = go.AddComponent<ShopItem>();
			item.is_decal = buttons[i].StartsWith("d_");
			go.transform.SetParent(item.is_decal ? menu.decals_panel.transform : menu.upgrades_panel.transform);
			item.decal_id = item.is_decal ? i - 5 : 0;
			item.price = item.is_decal ? new[] { 1000 } : new[] { 100, 250, 500, 1000, 2000 };
			item.buy_button = Button(go, buttons[i]);
			item.trans = go.transform;
			item.is_need_respawn_car = !item.is_decal;
			item.view_cam = buttons[i] == "wh" ? ViewCamera.wheels : ViewCamera.forward;
			item.translate_name_key = keys[i];
			item.translate_desc_key = keys[i] + "_DESC";
			Engine.FillReferences(item);
			items[i] = item;
		}
		return items;
	}

	// The level at that place in level_scenes.
	static Level AddLevel(Menu menu, int index)
	{
		int id = level_ids[index];
		GameObject go = new GameObject("level_" + id);
		go.transform.SetParent(menu.w_map.transform);
		Level level = go.AddComponent<Level>();
		level.id = id;
		level.scene_id = level_scenes[index];
		level.is_random_lvl = level.scene_id == "random";
		// Only the plain levels keep a ghost (the survival run opens once every level that keeps one holds points).
		level.is_playable_with_ghost = id <= 8;
		// The map point is the level's button; every level's is named "lvl_1", as the code's case reads it.
		level.point_ren = Button(go, "lvl_1").GetComponent<Renderer>();
		level.stars = Renderers(go, "star", 3);
		// Tasks one race on the road meets by driving (the host's physics makes no flips, and a bird flies over
		// the car): one, two and all three of its zombies; on a halloween level the second counts its three
		// pumpkins, on a transport level the three fuel canisters car 2 brings.
		level.tasks = new[] {
			new LevelTasks { type = TaskType.ZombiesKill, count = 1 },
			new LevelTasks { type = level.is_halloween ? TaskType.PumpkinsKill : level.is_transport ? TaskType.FuelCanister : TaskType.ZombiesKill,
				count = level.is_halloween || level.is_transport ? 3 : 2 },
			new LevelTasks { type = TaskType.ZombiesKill, count = 3 } };
		Engine.FillReferences(level);
		// No road leads to the first level.
		if (id == 0)
			level.road_renderer = null;
		return level;
	}

	// A menu button as the scene holds it: a renderer to tint and a collider to tap.
	public static GameObject Button(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		return go;
	}

	// A blank reference made the named button in its window.
	static void AsButton(GameObject go, Transform parent, string name)
	{
		go.name = name;
		go.transform.SetParent(parent);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
	}

	// A quad (one unit wide) that the code measures by its bounds.
	static void Quad(GameObject go, float height = 1)
	{
		go.AddComponent<MeshRenderer>();
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(1, height, 0)) };
	}

	public static Renderer[] Renderers(GameObject parent, string name, int count)
	{
		Renderer[] list = new Renderer[count];
		for (int i = 0; i < count; i++)
			list[i] = Blanks(parent, name, 1)[0].AddComponent<MeshRenderer>();
		return list;
	}

	static LevelTaskGUI[] TaskLines(GameObject parent, string name)
	{
		LevelTaskGUI[] list = new LevelTaskGUI[3];
		for (int i = 0; i < list.Length; i++)
			list[i] = new LevelTaskGUI { icon = Renderers(parent, name + "_icon", 1)[0], text = Blanks(parent, name + "_text", 1)[0].AddComponent<TextMesh>() };
		return list;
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
		// The map panel's and loader's stars and task lines, the results' stars, and the buttons the code tints.
		menu.lvl_stars = Renderers(go, "lvl_star", 3);
		menu.loader_lvl_stars = Renderers(go, "loader_lvl_star", 3);
		menu.complete_stars = Renderers(go, "complete_star", 3);
		menu.map_panel_tasks = TaskLines(go, "map_panel_task");
		menu.loader_panel_tasks = TaskLines(go, "loader_panel_task");
		menu.map_tasks_textures = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		// The icons the settings' tilt toggle and the garage's upgrades/decals switch swap.
		menu.tilt_accelerometer = new Texture2D(1, 1);
		menu.tilt_buttons = new Texture2D(1, 1);
		menu.upgrades_texture = new Texture2D(1, 1);
		menu.decals_texture = new Texture2D(1, 1);
		menu.replay_line_gui = ReplayLine();
		Engine.FillReferences(menu);
		menu.lvl_panel_tr.SetParent(menu.w_map.transform);
		AsButton(menu.map_go, menu.lvl_panel_tr, "map_go");
		AsButton(menu.map_go_with_ghost, menu.lvl_panel_tr, "map_go_with_ghost");
		AsButton(menu.butt_go, menu.w_garage.transform, "butt_go");
		// The locked car's block holds its buy button.
		menu.car_locked_block.transform.SetParent(menu.w_garage.transform);
		AsButton(menu.car_buy, menu.car_locked_block.transform, "car_buy");
		AsButton(menu.arrow_car_next, menu.w_garage.transform, "car_next");
		AsButton(menu.arrow_car_prev, menu.w_garage.transform, "car_prev");
		menu.car_hp_progress.gameObject.AddComponent<MeshRenderer>();
		// The replay list's background: five rows fit.
		Quad(menu.lvl_panel_replay_bg.gameObject, 3.5f);
		Quad(menu.lvl_panel_halloween_rating_bg.gameObject);
		menu.levels = new Level[level_scenes.Length];
		for (int i = 0; i < menu.levels.Length; i++)
			menu.levels[i] = AddLevel(menu, i);
		for (int i = 1; i < menu.levels.Length; i++)
			menu.levels[i].unlocked_after_lvl = menu.levels[opened_after[i]];
		menu.shop_items = ShopItems(menu);
		menu.decals_items = Array.FindAll(menu.shop_items, item => item.is_decal);
		// The replay title shows itself (Menu.Start takes its text).
		menu.replay_title.AddComponent<TextMesh>();
		// The settings' nickname field; the end of typing tells InputNickname, as the scene binds it.
		UnityEngine.UI.InputField field = new GameObject("input_nickname").AddComponent<UnityEngine.UI.InputField>();
		field.transform.SetParent(menu.Canvas_InputField.transform);
		InputNickname nickname = field.gameObject.AddComponent<InputNickname>();
		nickname.input = field;
		field.onEndEdit.AddListener(text => nickname.IsEndEdit());
		menu.donate_items_ios = DonateItems(menu);
		// The pack windows' own buy buttons.
		PackButton(menu.w_starter_pack, 6);
		PackButton(menu.w_special_pack_2, 7);
		PackButton(menu.w_special_pack_3, 11);
		PackButton(menu.w_halloween_pack, 8);
		MenuWindows(menu);
		AsButton(menu.buy_button_item_ok.gameObject, menu.w_item_buy.transform, "item_ok");
		// The about window's easter egg, off until found, its flyers standing apart left of centre (each swings out
		// to its mirror place); the FPS and log overlays.
		AboutEasterEgg egg = menu.w_about.gameObject.AddComponent<AboutEasterEgg>();
		egg.enabled = false;
		egg.trans_array = new Transform[3];
		for (int i = 0; i < egg.trans_array.Length; i++)
		{
			egg.trans_array[i] = Blanks(menu.w_about.gameObject, "egg_flyer", 1)[0].transform;
			egg.trans_array[i].localPosition = new Vector3(-3 + 0.5f * i, 1 - i, 0);
		}
		Engine.FillReferences(egg);
		Engine.FillReferences(menu.fps_counter.AddComponent<FPSCounter>());
		menu.test_logs.gameObject.AddComponent<LogsScroll>();
		menu.test_logs.gameObject.SetActive(false);
		RaceMenu(menu);
	}

	// The shop's packs d1..d11, each sold as the store product "donate_pack_" + its number.
	static DonateItem[] DonateItems(Menu menu)
	{
		DonateItem[] items = new DonateItem[11];
		for (int i = 0; i < items.Length; i++)
			items[i] = PackButton(menu.w_donate, i + 1);
		return items;
	}

	static DonateItem PackButton(WindowGUI window, int pack)
	{
		DonateItem item = Button(window.gameObject, "d" + pack).AddComponent<DonateItem>();
		item.id = "donate_pack_" + pack;
		return item;
	}

	static void Garage()
	{
		new GameObject("garage");
		// The garage camera orbits the place where the car stands.
		GameObject cam = new GameObject("cam_garage");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraGarage orbit = cam.AddComponent<CameraGarage>();
		orbit.car_object = new GameObject("car_place").transform;
		Engine.FillReferences(orbit);
	}

	// A player's tap on the named menu button, one that is on screen (active in the hierarchy): the button
	// stands in front of the menu camera with a collider on the menu's raycast layer, and a touch begins and
	// ends on it. No such button on screen, no tap.
	public static void Tap(string button)
	{
		GameObject go = GameObject.Find(button);
		if (go == null)
			Console.WriteLine("no such button on screen: " + button);
		else
			Tap(go);
	}
}
