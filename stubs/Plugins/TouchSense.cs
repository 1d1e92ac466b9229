// Stand-in for the TouchSense haptics plug-in: records the built-in effects it would play on the device.
using System.Collections.Generic;

public class TouchSense
{
	public static bool is_vibro_enabled = true;
	public static bool is_vibro_init_failed;

	static TouchSense the_instance;

	public static TouchSense instance
	{
		get
		{
			if (the_instance == null)
			{
				the_instance = new TouchSense();
			}
			return the_instance;
		}
	}

	// Every effect asked for, in order, and the one playing now (-1 for none).
	public List<int> played = new List<int>();
	public int playing = -1;

	public void playBuiltinEffect(int effect)
	{
		played.Add(effect);
		playing = effect;
	}

	public void stopPlayingBuiltinEffect()
	{
		playing = -1;
	}
}
