using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

// Shared setup of the tests: a fresh start of the game; boots to the main menu, with extra
// content a test adds between the loader's build and its first frame.
public static class MenuContent
{
	public static void Boot(Action<Menu> content = null, bool delete_prefs = true)
	{
		if (delete_prefs)
			PlayerPrefs.DeleteAll();
		Fresh();
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Frame();
		content?.Invoke(Menu.I);
		Engine.Run(300);
	}

	// A new start of the game: the game's statics that the tests move, as a fresh process has them (before each
	// start, and after a race for the tests that follow).
	public static void Fresh()
	{
		WindowGUI.current = WindowGUI.current_child = WindowGUI.last_window = null;
		Main.current_level = null;
		Level.last_finished = -1;
		Menu.is_first_load_garage = Menu.is_garage = true;
		Menu.is_load_map = Menu.is_paused = Menu.is_coins_doubler = Menu.is_magnet_pumpkins = Menu.is_show_intro_1 = Menu.is_already_use_rewarded = false;
		CarController.is_multiplayer = CarController.is_play_with_ghost = false;
		ReplayController.current_replay = null;
		ReplayController.is_friends_coroutine_working = BridgePHP.is_loading = RatingController.is_loading = false;
		Fuel.is_unlimit = MyNotifications.is_init = false;
		SoundScript.last_voice_played = 0;
		MyNotifications.active_notifications.Clear();
		AdMangager.Instance = null;
		// The ads bridge makes its answer object once, in the engine that first asks for it.
		typeof(Adunion4Unity).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// A tap, then the frames the press animation and the handler take.
	public static void Tap(string button)
	{
		Scenes.Tap(button);
		Engine.Run(30);
	}

	// The menu's own click handler run for a button the game itself keeps hidden (shared/KEEP.md), as a tap on
	// it would run it.
	public static void Click(GameObject button)
	{
		MethodInfo click = typeof(Menu).GetMethod("ClickButton", BindingFlags.NonPublic | BindingFlags.Instance);
		Menu.I.StartCoroutine((IEnumerator)click.Invoke(Menu.I, new object[] { button, button.name }));
		Engine.Run(30);
	}
}
