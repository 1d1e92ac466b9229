using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Settings, garage (browse, buy, upgrade, decals), map, texts, rate me, about and overlays:
// jobs 2, 4-8, 26 and 27 of JOBS.md.
public class GarageMapSettingsTests : IDisposable
{
	// The game's statics that these tests move are as a fresh start has them.
	public void Dispose()
	{
		MenuContent.Fresh();
	}

	// Starts the game to the main menu; saved values (secure prefs, as the game keeps them) are given first.
	static void Start(bool keep_prefs = false, params (string key, int value)[] saved)
	{
		if (!keep_prefs)
			PlayerPrefs.DeleteAll();
		Scenes.Register();
		Main.LoadMainMenu();
		foreach (var (key, value) in saved)
			Main.SET_SecurePlayersPrefs(key, value);
		MenuContent.Fresh();
		Engine.LoadNow("boot");
		Engine.Run(300);
	}

	// A player's tap, and the frames until its action has run.
	static void Tap(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Scenes.Tap(button);
			Engine.Run(20);
		}
	}

	// The garage for the first level's car: level 0 scored, so level 1 and its garage are open.
	static void OpenGarage(params (string key, int value)[] saved)
	{
		Start(false, saved.Append(("l0", 100)).ToArray());
		Tap("main_play", "level_1/lvl_1", "map_go");
		Assert.Same(Menu.I.w_garage, WindowGUI.current);
	}

	[Fact]
	public void SettingsFlagsFlipAreSavedAndComeBackOnTheNextStart()
	{
		Start();
		Tap("main_settings");
		Assert.Same(Menu.I.w_settings, WindowGUI.current);
		Assert.True(Main.isSound && Main.isMusic && !Main.isFPS && !Main.isTiltWithButtons && TouchSense.is_vibro_enabled);
		Assert.Equal(GFX.HIGH, Main.GraphicsQuality);
		Assert.Equal(1, MyNotifications.is_active);

		Tap("main_sound", "main_music", "graphics_toggle", "fps_toggle", "tilt_toggle", "notification_toggle");
		// The game keeps the vibration switch hidden (shared/KEEP.md): its handler runs as a tap on it would.
		MenuContent.Click(Menu.I.vibration_butt.transform.Find("vibration_toggle").gameObject);
		Assert.False(Main.isSound || Main.isMusic || !Main.isFPS || !Main.isTiltWithButtons || TouchSense.is_vibro_enabled);
		Assert.False(SoundScript.MenuMusic.isPlaying);
		Assert.Equal(GFX.ULTRA, Main.GraphicsQuality);
		Assert.Equal(0, MyNotifications.is_active);
		Assert.True(Menu.I.fps_counter.activeSelf);
		Tap("settings_close");
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);

		// Saved under their hashes: the next start reads them back.
		Main.isSound = Main.isMusic = TouchSense.is_vibro_enabled = true;
		Main.isFPS = Main.isTiltWithButtons = false;
		Main.GraphicsQuality = GFX.HIGH;
		MyNotifications.is_active = 1;
		Start(keep_prefs: true);
		Assert.False(Main.isSound || Main.isMusic || !Main.isFPS || !Main.isTiltWithButtons || TouchSense.is_vibro_enabled);
		Assert.Equal(GFX.ULTRA, Main.GraphicsQuality);
		Assert.Equal(0, MyNotifications.is_active);
		Assert.False(SoundScript.MenuMusic.isPlaying);
	}

	[Fact]
	public void BrowsingCarsMovesTheBlocksArrowsAndTheLastCar()
	{
		OpenGarage(("c1", 1));
		Menu menu = Menu.I;
		Assert.Equal(0, Main.current_car_id);
		Assert.False(menu.car_locked_block.activeSelf);
		Assert.False(menu.arrow_car_prev.activeSelf);
		Assert.True(menu.arrow_car_next.activeSelf);

		Tap("car_next");
		Assert.Equal(1, Main.current_car_id);
		Assert.False(menu.car_locked_block.activeSelf);
		Assert.True(menu.arrow_car_prev.activeSelf);
		Assert.Equal(1, Car.GetLastCarID());
		Assert.Equal("car_1", menu.car_label.text);

		Tap("car_next");
		Assert.Equal(2, Main.current_car_id);
		Assert.True(menu.car_locked_block.activeSelf);
		Assert.False(menu.car_buy.activeSelf);
		Assert.True(menu.car_locked_label.gameObject.activeSelf);
		Assert.Equal(1, Car.GetLastCarID());
		// The locked car's go button has its collider switched off by the game: a tap on it changes nothing.
		Assert.False(menu.butt_go.GetComponent<Collider>().enabled);
		Tap("butt_go");
		Assert.Equal(2, Main.current_car_id);
		Assert.Same(menu.w_garage, WindowGUI.current);

		Tap("car_prev");
		Assert.Equal(1, Main.current_car_id);

		CameraGarage.SetView(ViewCamera.back);
		Assert.Contains((int)CameraGarage.next_y, new[] { CameraGarage.camera_angles[2], CameraGarage.camera_angles[3] });
		Engine.Run(60);
		Assert.Equal(0f, CameraGarage.start_set_view_time);
	}

	[Fact]
	public void BuyingACarTakesItsPriceAndMakesItAvailable()
	{
		OpenGarage(("l1", 100), ("co", 6000), ("c0fuel", 1));
		Tap("car_next");
		Assert.True(Menu.I.car_buy.activeSelf);
		Assert.Equal("5000", Menu.I.car_create_price.text);

		Tap("car_buy");
		Assert.Equal(1000, Menu.GetCoins());
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("c1", 0));
		Assert.True(Car.CurrentAvailable());
		Assert.False(Menu.I.car_buy.activeInHierarchy);
		Assert.Equal(1, Car.GetLastCarID());
	}

	[Fact]
	public void BuyingACarWithTooFewCoinsOpensTheNoMoneyWindow()
	{
		OpenGarage(("l1", 100), ("co", 1200), ("c0fuel", 1));
		Tap("car_next", "car_buy");
		Assert.Same(Menu.I.w_garage_no_money, WindowGUI.current_child);
		Assert.Equal(1200, Menu.GetCoins());
		Assert.False(Car.CurrentAvailable());
	}

	[Fact]
	public void UpgradingAPartTakesItsPriceAndStopsAtTheMaxLevel()
	{
		OpenGarage(("co", 1000));
		ShopItem wheels = Menu.I.shop_items.First(item => item.buy_button.name == "wh");
		Tap("wh");
		Assert.Same(Menu.I.w_item_buy, WindowGUI.current_child);
		Assert.Equal("Wheels 1 lvl", Menu.I.item_title.text);
		Assert.Equal("100", Menu.I.item_price.text);

		Tap("item_ok");
		Assert.Equal(900, Menu.GetCoins());
		Assert.Equal(1, wheels.CurrentLvl());
		Assert.Equal(1.34f / 5, wheels.progress.localScale.x, 3);
		Assert.Same(Menu.I.w_garage, WindowGUI.current);
		Assert.Equal(0, wheels.CurrentLvl(1));

		// At the last level the window tells it is bought and offers no buy.
		wheels.Buy(5);
		Tap("wh");
		Assert.False(Menu.I.buy_button_item_ok.gameObject.activeSelf);
	}

	[Fact]
	public void PriceFinalScalesByTheCarAndRoundsToTens()
	{
		Start();
		Main.I.cars[Main.current_car_id].upgrades_koef = 1.5f;
		ShopItem item = Menu.I.shop_items[0];
		item.price = new[] { 333 };
		// 333 * 1.5 = 499 → 49.9 → 50
		Assert.Equal(500, item.PriceFinal(0));
		Assert.Equal(0, item.PriceFinal(1));
	}

	[Fact]
	public void DecalIsUnlockedByAWatchedVideoSavedAndShown()
	{
		OpenGarage();
		CarController car = CarController.I;
		// A new car shows no decal.
		Assert.False(car.decals[0].gameObject.activeSelf);
		Tap("butt_paint");
		Assert.True(Menu.I.decals_panel.activeSelf);

		// The video is not watched: nothing is unlocked.
		Tap("d_1", "item_ok");
		Engine.Run(5);
		Assert.Equal(-1, Car.GetCurrentDecal());

		AndroidJavaClass.NextVideoWatched = true;
		Tap("d_0", "item_ok");
		Engine.Run(5);
		Assert.Equal(0, Car.GetCurrentDecal());
		Assert.Same(car.decals_textures[0], CarController.I.decals[0].materialnew.mainTexture);
		Assert.True(CarController.I.decals[0].gameObject.activeSelf);

		Tap("d_empty");
		Assert.Equal(-1, Car.GetCurrentDecal());
		Assert.False(CarController.I.decals[0].gameObject.activeSelf);
		Tap("d_0");
		Assert.Equal(0, Car.GetCurrentDecal());
	}

	[Fact]
	public void MapShowsTheLevelPanelRefusesLockedLevelsAndStartsTheLevel()
	{
		Start(false, ("l0", 100), ("l1", 250), ("l1t0", 1));
		Menu menu = Menu.I;
		// An extreme level with no level set to open it is on the map all the same.
		menu.levels[11].unlocked_after_lvl = null;
		Tap("main_play");
		Assert.Same(menu.w_map, WindowGUI.current);
		// A locked level is not on the map to tap.
		Assert.False(menu.levels[3].gameObject.activeSelf);
		Assert.Equal(menu.map_point_orange, menu.levels[11].point_ren.material.color);

		Tap("level_1/lvl_1");
		Assert.Same(menu.levels[1], Main.current_level);
		Assert.True(menu.lvl_panel_tr.gameObject.activeSelf);
		// The panel stands against the right edge of the menu camera's view.
		Vector3 edge = menu.w_map.transform.TransformPoint(menu.cam_menu.ViewportPointToRay(new Vector2(1f, 0)).origin);
		Assert.Equal(edge.x + menu.lvl_panel_border_point.localPosition.x, menu.lvl_panel_tr.localPosition.x, 3);
		Assert.Equal("250", menu.lvl_points.text);
		Assert.Equal(Translate.I.DoTranslate("LEVEL") + " 1", menu.lvl_name.text);
		Assert.Equal("1/1", menu.map_panel_tasks[0].text.text);
		Assert.Equal("1/2", menu.map_panel_tasks[1].text.text);
		Assert.Equal(Color.white, menu.lvl_stars[0].material.color);
		Assert.Equal(menu.inactive_color, menu.lvl_stars[1].material.color);

		Tap("map_back");
		Assert.Same(menu.w_main_menu, WindowGUI.current);

		Tap("main_play", "level_0/lvl_1", "map_go");
		Assert.Equal("lvl_1", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("rate_me_later", 10)]
	[InlineData("rate_me_never", -1)]
	[InlineData("rate_me_now", -1)]
	public void RateMeAnswersKeepOrEndTheCounter(string button, int saved)
	{
		Start(false, ("rm", 10));
		Assert.Equal(10, Menu.counter_rate_me);
		// The window the game opens on the tenth return from a race.
		Menu.I.w_rate_me.Show(false);
		Tap(button);
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
		Assert.Equal(saved, Menu.counter_rate_me);
		Assert.Equal(saved, Main.GET_SecurePlayersPrefs("rm", 0));
	}

	[Fact]
	public void AboutLogoFindsTheLogsAndTheEasterEggWhileTheFpsOverlayRuns()
	{
		// The hidden switches answer in the ninth language only.
		Start(false, ("lang", 8));
		Menu menu = Menu.I;
		Tap("main_settings", "fps_toggle");
		Engine.Run(60);
		Assert.True(menu.fps_counter.activeSelf);
		Assert.Equal("60", menu.fps_counter.GetComponent<FPSCounter>().fps_label.text);

		Tap("settings_close", "main_credits");
		Assert.Same(menu.w_about, WindowGUI.current);
		Tap("about_main_logo");
		Assert.True(Main.isLogs);
		Assert.Equal(1, Main.GET_SecurePlayersPrefs("isLogs", 0));
		Assert.True(menu.test_logs.gameObject.activeSelf);
		Assert.Contains("isLogs enabled.", menu.test_logs.text);

		AboutEasterEgg egg = menu.w_about.GetComponent<AboutEasterEgg>();
		for (int i = 2; i < 25; i++)
			Tap("about_main_logo");
		Assert.False(egg.enabled);
		Tap("about_main_logo");
		Assert.True(egg.enabled);
		Engine.Run(240);
		Assert.Contains("<3", egg.text_label.text);
		Assert.NotEqual(0f, egg.trans_array[0].localPosition.y);
		Assert.False(float.IsNaN(egg.trans_array[0].localPosition.x));
		// Each flyer swings from its start left of centre over to the right.
		Assert.All(egg.trans_array, flyer => Assert.True(flyer.localPosition.x > 0));

		Tap("about_back");
		Assert.Same(menu.w_main_menu, WindowGUI.current);
	}

	[Fact]
	public void LanguageSelectorStepsThroughTheShippedLanguagesAndTheNinthOpensTheLogSwitch()
	{
		Start();
		Tap("main_settings");
		TextMesh title = Menu.I.w_settings.transform.Find("label_settings").GetComponent<TextMesh>();
		Assert.Equal("Settings", title.text);
		Tap("lang_selector");
		Assert.Equal("设置", title.text);
		// Centred on its place.
		Assert.Equal(-title.GetComponent<Renderer>().bounds.size.x / 2, title.transform.localPosition.x, 3);
		// Kept on the next start: the map's region names read in it.
		Start(keep_prefs: true);
		Tap("main_play");
		Assert.Equal("城市", Menu.I.w_map.transform.Find("label_lvl_city").GetComponent<TextMesh>().text);
		Tap("map_back");

		// On to the ninth language with the FPS counter on: the seventh sound tap turns the logs on.
		Tap("main_settings", "fps_toggle");
		Tap(Enumerable.Repeat("lang_selector", 7).ToArray());
		Assert.Equal(8, Translate.lang_id);
		Tap(Enumerable.Repeat("main_sound", 6).ToArray());
		Assert.False(Main.isLogs);
		Tap("main_sound");
		Assert.True(Main.isLogs);
		Assert.True(Menu.I.test_logs.gameObject.activeSelf);
		Assert.Contains("isLogs enabled.", Menu.I.test_logs.text);
	}
}
