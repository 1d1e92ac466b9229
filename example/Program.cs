using System;
using UnityEngine;

// The start: loads the boot scene and runs the frame loop; taps given by button name reach the menu.
// Usage: dotnet run --project example [frames] [button | drive | escape ...]
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 300;
		int first_tap = 0;
		if (args.Length > 0 && int.TryParse(args[0], out int n))
		{
			frames = n;
			first_tap = 1;
		}
		if (PlayerPrefs.FilePath == null)
			PlayerPrefs.FilePath = "playerprefs.json";
		Scenes.Register();
		Engine.LoadNow("boot");
		Engine.Run(frames);
		for (int i = first_tap; i < args.Length; i++)
		{
			Console.WriteLine("tap: " + args[i]);
			// drive: the car rolls on along the road with the throttle held for the frames (the physics' part).
			if (args[i] == "drive")
			{
				Scenes.Drive(frames);
				continue;
			}
			// escape: the Escape key (Android's back key) held down for one frame, then the frames as after a tap.
			if (args[i] == "escape")
			{
				Input.PressKey(KeyCode.Escape);
				Engine.Frame();
				Engine.Run(frames);
				continue;
			}
			Scenes.Tap(args[i]);
			Engine.Run(frames);
		}
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
			+ ", window: " + (WindowGUI.current != null ? WindowGUI.current.name : "none")
			+ ", music: " + (SoundScript.MenuMusic != null && SoundScript.MenuMusic.isPlaying ? "playing" : "off"));
		PlayerPrefs.Save();
		return 0;
	}
}
