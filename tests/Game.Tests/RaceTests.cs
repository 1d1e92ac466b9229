using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The race (jobs 9, 10, 11, 24 and the race tutorial of 23): started from the map as a player starts it, the car
// driven by the touch buttons, the physics' part played by Scenes.Drive (the car rolls on, triggers get
// OnTriggerEnter) and by moving the car.
public class RaceTests : System.IDisposable
{
	public void Dispose()
	{
		MenuContent.Fresh();
	}

	// Boots to the main menu (then, with the game's save key known, the levels before the one raced in the map's
	// list are scored by their ids, so it is open, and the garage's cars bought, so the garage's pick for it is
	// there; level 1's car is car 0; and the test's prefs are set), then main_play, the level's lvl_1 button,
	// map_go and, past level 0, the garage's butt_go.
	internal static void ToRace(int level, System.Action prefs = null)
	{
		PlayerPrefs.DeleteAll();
		MenuContent.Fresh();
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Run(300);
		for (int i = 0; i < level; i++)
			Main.SET_SecurePlayersPrefs("l" + Scenes.level_ids[i], 100);
		for (int car = 0; car < 9; car++)
			Main.SET_SecurePlayersPrefs("c" + car, 1);
		prefs?.Invoke();
		Tap("main_play");
		Scenes.Tap(Menu.I.levels[level].name + "/lvl_1");
		Engine.Run(30);
		Tap("map_go");
		if (level > 0)
			Tap("butt_go");
		Engine.Run(180);
		// The first race on level 1 opens with the intro window.
		if (Menu.I.w_intro_2.gameObject.activeSelf)
			Tap("intro_2_go");
	}

	// A menu button acts a tenth of a second after the tap.
	static void Tap(string button)
	{
		Scenes.Tap(button);
		Engine.Run(30);
	}

	static int Saved(string key)
	{
		return Main.GET_SecurePlayersPrefs(key, 0);
	}

	[Fact]
	public void RaceStartsOnThrottleFuelDrainsCheckpointRefuelsKillsAndFlipsScoreAndTooSlowEndsIt()
	{
		ToRace(1);
		Assert.Equal("lvl_2", SceneManager.GetActiveScene().name);
		CarController car = CarController.I;
		Engine.Run(60);
		Assert.False(CarController.is_started);

		Scenes.Drive(150);
		Assert.True(CarController.is_started);
		Assert.True(SoundScript.RaceMusic.isPlaying);
		// 600 of 1500 at the start, less after 2.5 s of throttle; the zombie at 40 m paid 5.
		float fuel_shown = Menu.I.fuel_bar.localScale.x;
		Assert.InRange(fuel_shown, 0.25f, 0.39f);
		Assert.Equal("5", Menu.I.coins_label_gameplay.tm.text);
		Assert.Null(GameObject.Find("zombie_walk"));

		Scenes.Drive(180);
		Assert.True(Menu.I.fuel_bar.localScale.x > fuel_shown + 0.1f);

		// A front flip in the air, paid on landing, with its voice line.
		SoundScript.FlipVoice.clip = AudioClip.Create("flip_voice", 44100, 1, 44100, false);
		Vector3 road = car.mytrans.position;
		car.mytrans.position = road + Vector3.up * 5;
		car.mytrans.rotation = Quaternion.Euler(0, 180, 180);
		Engine.Run(5);
		car.mytrans.rotation = Quaternion.Euler(335, 0, 0);
		Engine.Run(5);
		car.mytrans.rotation = Quaternion.identity;
		car.mytrans.position = road;
		Engine.Run(5);
		Assert.Equal("35", Menu.I.coins_label_gameplay.tm.text);
		Assert.True(SoundScript.FlipVoice.isPlaying);

		// Stopped off its lane, the car is pulled back onto it; too slow: a hint, then the race ends with its results.
		car.rig.velocity = Vector3.zero;
		car.mytrans.position += Vector3.right * 2;
		Engine.Run(300);
		Assert.Equal(0f, car.mytrans.position.x, 3);
		Assert.Equal(Translate.I.DoTranslate("TOO_SLOW").ToUpper(), Menu.I.hints_instance[(int)HintType.big_top].tm.text);
		Engine.Run(200);
		Assert.True(CarController.is_gameover);
		Assert.False(CarController.is_finished);
		Assert.Same(Menu.I.w_complete, WindowGUI.current);
		Assert.Equal("35", Menu.I.complete_points_label.text);
	}

	[Fact]
	public void KillsWithinASecondMakeACombo()
	{
		ToRace(1);
		// Three zombies in 4 m, then the level's at 40 m after the combo's second: it pays half the combo.
		Engine.Build(() =>
		{
			Scenes.AddZombie(new Vector3(0, 0, 10));
			Scenes.AddZombie(new Vector3(0, 0, 12));
			Scenes.AddZombie(new Vector3(0, 0, 14));
		});
		Scenes.Drive(60);
		Assert.Equal("15", Menu.I.coins_label_gameplay.tm.text);
		Assert.Equal((Translate.I.DoTranslate("COMBO") + " (x3)").ToUpper(), Menu.I.hints_instance[(int)HintType.combo].tm.text);
		Scenes.Drive(90);
		Assert.Equal("25", Menu.I.coins_label_gameplay.tm.text);
	}

	[Fact]
	public void ThrottleBrakeTiltNitroAndFireDriveTheCar()
	{
		ToRace(1, () =>
		{
			Main.SET_SecurePlayersPrefs("c0nit", 1);
			Main.SET_SecurePlayersPrefs("c0gun", 1);
		});
		CarController car = CarController.I;
		WheelCollider[] wheels = car.GetComponentsInChildren<WheelCollider>();
		Scenes.Drive(60);
		Scenes.Hold("butt_accel");
		Engine.Run(2);
		Assert.All(wheels, w => Assert.True(w.motorTorque > 0 && w.brakeTorque == 0));
		// Let go at speed: no motor, a light brake.
		Scenes.Release();
		Engine.Run(4);
		Assert.All(wheels, w => Assert.True(w.motorTorque == 0 && w.brakeTorque > 0));

		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Run(2);
		Input.acceleration = Vector3.zero;
		Assert.True(car.rig.angularVelocity.x > 0);

		float speed = car.rig.velocity.z;
		float nitro_shown = Menu.I.nitro_bar.localScale.x;
		Scenes.Hold("butt_nitro");
		Engine.Run(30);
		Scenes.Release();
		Engine.Frame();
		Assert.True(car.rig.velocity.z > speed);
		Assert.True(Menu.I.nitro_bar.localScale.x < nitro_shown);

		// The gun shoots the zombie 20 m ahead: one of 20 rounds spent, 5 points.
		Assert.Equal("20", Menu.I.gun_ammo_label.text);
		Scenes.Tap(Menu.I.butt_fire.trans.gameObject);
		Engine.Run(30);
		Assert.Equal("19", Menu.I.gun_ammo_label.text);
		Assert.Null(GameObject.Find("zombie_walk"));
		Assert.Equal("5", Menu.I.coins_label_gameplay.tm.text);
	}

	// The crash: a bomb the car runs into; the revive window offers a video.
	static void Crash()
	{
		Scenes.Drive(60);
		GameObject bomb = new GameObject("bomb");
		bomb.tag = "bomb";
		Collider col = bomb.AddComponent<BoxCollider>();
		col.isTrigger = true;
		bomb.AddComponent<DynamicAccessor>().is_can_revive = true;
		CarController.I.SendMessage("OnTriggerEnter", col);
	}

	// Out of fuel: a slow crawl of 11 s empties the 600 of car 0, then the car stalls.
	static void RunDry()
	{
		Scenes.Drive(660, 5f);
		CarController.I.rig.velocity = Vector3.zero;
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CrashOrEmptyTankOffersReviveAndTheWatchedVideoRestoresTheCar(bool crash)
	{
		ToRace(1);
		if (crash)
			Crash();
		else
			RunDry();
		Engine.Run(200);
		Assert.True(Menu.I.w_revive.gameObject.activeSelf);
		Assert.True(CarController.is_gameover);

		AndroidJavaClass.NextVideoWatched = true;
		Tap("rewarded_revive");
		Assert.False(CarController.is_gameover);
		Assert.Same(Menu.I.w_gameplay, WindowGUI.current);
		Assert.All(CarController.I.GetComponentsInChildren<WheelCollider>(), w => Assert.True(w.enabled));
		if (!crash)
			Assert.True(Menu.I.fuel_bar.localScale.x > 0);
	}

	[Theory]
	[InlineData("revive_cancel")]
	[InlineData("rewarded_revive")]
	public void ReviveCancelledOrVideoNotWatchedEndsTheRace(string button)
	{
		ToRace(1);
		Crash();
		Engine.Run(200);
		Tap(button);
		Engine.Run(150);
		Assert.True(CarController.is_gameover);
		Assert.False(Menu.I.w_revive.gameObject.activeSelf);
		Assert.Same(Menu.I.w_complete, WindowGUI.current);
	}

	[Fact]
	public void FinishSavesPointsDistanceTasksAndCoinsFillsTheResultsAndExitsToTheMap()
	{
		ToRace(1);
		Scenes.Drive(600);
		Assert.True(CarController.is_finished);
		Engine.Run(400);
		Assert.Same(Menu.I.w_complete, WindowGUI.current);
		Assert.Equal(20, Saved("l1"));
		Assert.Equal(Scenes.level_length, Saved("l1d"));
		Assert.Equal(3, Saved("l1t" + (int)TaskType.ZombiesKill));
		Assert.Equal(20, Saved("co"));
		Assert.Equal("20", Menu.I.complete_points_label.text);
		Assert.Equal("3/3", Menu.I.complete_kill_zombies_label.text);
		Assert.Equal("20", Menu.I.complete_coins_label.text);
		Assert.True(Menu.I.mission_complete_stamp.gameObject.activeSelf);
		Assert.True(Menu.I.new_record_stamp.activeSelf);
		// The road's three zombies meet the level's three tasks: three stars lit by driving.
		Assert.Equal(3, Menu.I.levels[1].GetCurrentStars());
		Assert.All(Menu.I.complete_stars, star => Assert.Equal(Menu.I.color_red_text, star.material.color));

		// The 5x offer the finish draws one time in four hides the results for 8 s.
		Engine.Run(9 * 60);
		Tap("complete_to_garage");
		Engine.Run(180);
		Assert.Equal("garage", SceneManager.GetActiveScene().name);
		Assert.Same(Menu.I.w_map, WindowGUI.current);
		Tap("map_back");
		Assert.Same(Menu.I.w_main_menu, WindowGUI.current);
	}

	// Each level driven to its finish (at 50 m/s, so that level 3's boss throws too late; levels 11 and 12 by place
	// in the map's list are the extreme and halloween ones, 14 the transport one): the finish's scene object runs, a
	// halloween race saves the pumpkins it crushed and a transport race the fuel canisters car 2 brought.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(11)]
	[InlineData(12)]
	[InlineData(14)]
	public void EachLevelsFinishSceneObjectRuns(int level)
	{
		ToRace(level);
		Finish finish = GameObject.Find("finish").GetComponent<Finish>();
		GameObject obj = finish.obj_for_activate;
		Vector3 start = obj.transform.position;
		bool was_animated = finish.anim_1.enabled, was_shown = obj.activeSelf;
		// The helicopter may have no dust emitter.
		if (finish.type == FinishType.mi6)
			obj.GetComponent<Helicopter>().dust = null;
		Scenes.Drive((int)finish.transform.position.z * 60 / 50 + 30, 50);
		Engine.Run(1200);
		Assert.Same(Menu.I.w_complete, WindowGUI.current);
		Assert.Equal(Main.current_level.is_halloween ? 3 : 0, Main.current_level.GetPumpkins());
		Assert.Equal(Main.current_level.is_transport ? 3 : 0, Main.current_level.GetFuelCanisters());
		switch (finish.type)
		{
			case FinishType.bunker_standart:
				// The bunker's doors opened; the tank fired its shot.
				Assert.True(!was_animated && finish.anim_1.enabled && finish.anim_2.enabled);
				break;
			case FinishType.tank:
				Assert.True(!was_animated && !was_shown && finish.anim_1.enabled && obj.activeSelf);
				break;
			case FinishType.barge:
				Assert.True(obj.transform.position.z > start.z);
				break;
			case FinishType.mi6:
				// It rose and its sound faded out by 7 s.
				Assert.True(obj.transform.position.y > start.y);
				Assert.Equal(0f, obj.GetComponent<AudioSource>().volume);
				break;
			case FinishType.space_rocket:
				Assert.True(obj.transform.position.y > start.y);
				break;
			case FinishType.air_balloon:
				Assert.True(obj.GetComponent<AirBalloon>().is_move_up);
				break;
			case FinishType.plane_an_72:
				// Five zombies came running up to the plane, which rolled off and was gone after 15 s.
				Zombie[] zombies = Object.FindObjectsOfType<Zombie>();
				Assert.Equal(5, zombies.Length);
				Assert.Contains(zombies, z => z.transform.position.z > start.z - 5);
				Assert.True(obj.GetComponent<AirplaneFinish>().plane_trans.position.z > start.z);
				Assert.False(obj.activeSelf);
				break;
		}
	}

	// With the halloween pack paid, the car's magnet pulls a pumpkin within its reach nearer.
	[Fact]
	public void ThePaidHalloweenPacksMagnetPullsPumpkins()
	{
		ToRace(12, () =>
		{
			Menu.I.w_halloween_pack.Show(false);
			AndroidJavaClass.NextChargePaid = true;
			Tap("d8");
		});
		Scenes.Drive(60);
		Transform pumpkin = GameObject.FindGameObjectsWithTag("pumpkin")[0].transform;
		Transform magnet = CarController.I.mytrans.Find("magnet_effect(Clone)");
		pumpkin.position = magnet.position + new Vector3(3, 0, 0);
		Engine.Run(1);
		Assert.InRange((pumpkin.position - magnet.position).magnitude, 0f, 2.8f);
	}

	[Fact]
	public void PointsAndTasksAreSavedOnlyWhenBetter()
	{
		ToRace(1, () =>
		{
			Main.SET_SecurePlayersPrefs("l1", 1000);
			Main.SET_SecurePlayersPrefs("l1t" + (int)TaskType.ZombiesKill, 3);
		});
		Scenes.Drive(600);
		Engine.Run(400);
		Assert.Equal(1000, Saved("l1"));
		Assert.Equal(3, Saved("l1t" + (int)TaskType.ZombiesKill));
		Assert.False(Menu.I.new_record_stamp.activeSelf);
	}

	[Fact]
	public void TheDoublerDoublesTheCoins()
	{
		ToRace(1);
		Menu.is_coins_doubler = true;
		Scenes.Drive(600);
		Engine.Run(400);
		Menu.is_coins_doubler = false;
		Assert.Equal(40, Saved("co"));
		Assert.True(Menu.I.complete_coins_doubler_icon.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeResumesRestartsAndExits()
	{
		ToRace(1);
		Scenes.Drive(30);
		Scenes.Tap(Menu.I.butt_pause.trans.gameObject);
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(Menu.I.w_pause, WindowGUI.current);
		Tap("pause_cancel");
		Assert.Equal(1f, Time.timeScale);
		Assert.Same(Menu.I.w_gameplay, WindowGUI.current);
		// The back key (Escape) opens the pause window and again closes it.
		Input.PressKey(KeyCode.Escape);
		Engine.Run(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(Menu.I.w_pause, WindowGUI.current);
		Input.PressKey(KeyCode.Escape);
		Engine.Run(30);
		Assert.Equal(1f, Time.timeScale);
		Assert.Same(Menu.I.w_gameplay, WindowGUI.current);

		int fuel = Fuel.GetGlobalFuel();
		CarController first = CarController.I;
		Scenes.Tap(Menu.I.butt_pause.trans.gameObject);
		Assert.Equal(0f, Time.timeScale);
		Tap("restart_without_fuel");
		Engine.Run(60);
		Assert.NotSame(first, CarController.I);
		Assert.False(CarController.is_started);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(fuel, Fuel.GetGlobalFuel());
		// The second race's car keeps the gun's 10-degree aim.
		Assert.Equal(Mathf.Cos(10 * Mathf.Deg2Rad), CarController.maxShootAng, 5);

		Scenes.Tap(Menu.I.butt_pause.trans.gameObject);
		Tap("restart_with_fuel");
		Engine.Run(60);
		Assert.Equal(fuel - 1, Fuel.GetGlobalFuel());

		Scenes.Tap(Menu.I.butt_pause.trans.gameObject);
		Tap("pause_to_garage");
		Engine.Run(180);
		Assert.Equal("garage", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TutorialPagesShowOnTheTutorialLevelAndAreSavedCompleted()
	{
		ToRace(0);
		Assert.Equal("lvl_1", SceneManager.GetActiveScene().name);
		Assert.Same(Menu.I.w_help, WindowGUI.current_child);
		Assert.Equal(0, Menu.auto_tutorial_index);

		Scenes.Drive(60);
		Assert.Equal(1, Saved("h0"));
		// Past 33 m the fire page stops time until the player fires.
		Scenes.Drive(120);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal((int)HelpPage.fire, Menu.auto_tutorial_index);
		Assert.Same(Menu.I.w_help, WindowGUI.current_child);
		Assert.Equal(0, Saved("h1"));
		// The page's arrow points at the fire button.
		Assert.True(Menu.I.help_items[(int)HelpPage.fire].arrow_go.activeInHierarchy);
		Engine.Run(100);
		Scenes.Tap(Menu.I.butt_fire.trans.gameObject);
		Assert.Equal(1, Saved("h1"));
		Assert.Equal(1f, Time.timeScale);

		// Past 125 m nitro, past 165 m tilt, past 305 m fuel, each page done as it asks, then the finish.
		Scenes.Drive(400);
		Assert.Equal((int)HelpPage.nitro, Menu.auto_tutorial_index);
		Engine.Run(100);
		Scenes.Hold("butt_nitro");
		Engine.Run(10);
		Scenes.Release();
		Scenes.Drive(200);
		Assert.Equal((int)HelpPage.tilt, Menu.auto_tutorial_index);
		Engine.Run(100);
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Run(10);
		Input.acceleration = Vector3.zero;
		Scenes.Drive(500);
		Assert.Equal((int)HelpPage.fuel, Menu.auto_tutorial_index);
		Engine.Run(100);
		Scenes.Drive(120);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Saved("h2"), Saved("h3"), Saved("h4") });
		Assert.True(CarController.is_finished);
	}

	[Fact]
	public void PauseAfterAWatchedReviveKeepsTheRaceGoing()
	{
		ToRace(1);
		Crash();
		Engine.Run(200);
		AndroidJavaClass.NextVideoWatched = true;
		Tap("rewarded_revive");
		// The pause button asks for a full-screen ad, whose "0" comes back through the same answer object.
		Scenes.Tap(Menu.I.butt_pause.trans.gameObject);
		Engine.Run(60);
		Assert.False(CarController.is_gameover);
		Assert.Same(Menu.I.w_pause, WindowGUI.current);
	}
}
