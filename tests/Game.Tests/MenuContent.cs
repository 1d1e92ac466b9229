using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

// Shared setup of the h8b tests (fuel, achievements, help, ghost, endless): boots to the main menu, with extra
// content a test adds between the loader's build and its first frame.
public static class MenuContent
{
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
		content?.Invoke(Menu.I);
		Engine.Run(300);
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
