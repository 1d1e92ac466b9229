using System;
using UnityEngine;

// Shared setup of the h8b tests (fuel, achievements, help, ghost, endless): boots to the main menu with the
// menu's buttons given the renderer and collider the saved scene has on them (Menu.Start caches the renderers,
// so they are added between the loader's build and its first frame), and extra content a test adds then.
public static class MenuContent
{
	static readonly string[] buttons = { "arrow_car_prev", "arrow_car_next", "map_go_with_ghost", "car_buy", "butt_go", "map_go",
		"car_hp_progress", "car_hp_value", "coins_rewarded_button", "donate_coins_rewarded", "lvl_panel_replay_bg", "capture_video" };

	public static void Boot(Action<Menu> content = null, bool delete_prefs = true)
	{
		if (delete_prefs)
			PlayerPrefs.DeleteAll();
		Main.current_level = null;
		Menu.is_first_load_garage = true;
		CarController.is_play_with_ghost = false;
		ReplayController.current_replay = null;
		MyNotifications.active_notifications.Clear();
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Frame();
		Menu menu = Menu.I;
		foreach (string name in buttons)
		{
			object value = typeof(Menu).GetField(name).GetValue(menu);
			GameObject go = value as GameObject ?? ((Component)value).gameObject;
			if (go.GetComponent<Renderer>() == null)
				go.AddComponent<MeshRenderer>();
			if (go.GetComponent<Collider>() == null)
				go.AddComponent<BoxCollider>();
		}
		content?.Invoke(menu);
		Engine.Run(300);
	}

	// A tap, then the frames the press animation and the handler take.
	public static void Tap(string button)
	{
		Scenes.Tap(button);
		Engine.Run(30);
	}
}
