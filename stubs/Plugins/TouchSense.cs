// Stand-in for the TouchSense haptics plug-in: there is no haptics device here, so the built-in effects play nothing.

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

	public void playBuiltinEffect(int effect)
	{
	}

	public void stopPlayingBuiltinEffect()
	{
	}
}
