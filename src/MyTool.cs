/*
 * Holds the nine store product ids, indexed 0 to 8, and pauses or resumes game music around ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyTool  {
	public static string[] PayId = {
		"com.deadzombiekillingroad.cash1",
		"com.deadzombiekillingroad.cash2",
		"com.deadzombiekillingroad.cash3",
		"com.deadzombiekillingroad.cash4",
		"com.deadzombiekillingroad.cash5",
		"com.deadzombiekillingroad.cash6",
		"com.deadzombiekillingroad.cash7",
		"com.deadzombiekillingroad.cash8",
		"com.deadzombiekillingroad.cash9",
	};
	public static void TempChangeMusic(bool isActive)
    {
		if (isActive)
        {
            if (PlayerPrefs.GetInt("TempChangeMusic", 0) == 1)
            {
                // Menu music resumes in the garage; race music resumes outside it unless the game
                // is paused, and neither restarts if already playing.
                if (Menu.is_garage && !SoundScript.MenuMusic.isPlaying)
                {
                    SoundScript.PlayMusic(SoundScript.MenuMusic, true);
                }
                else if (!Menu.is_garage && !Menu.is_paused && !SoundScript.RaceMusic.isPlaying)
                {
                    SoundScript.PlayMusic(SoundScript.RaceMusic, false);
                }
            }
        }
        else
        {
            SoundScript.MenuMusic.Stop();
            SoundScript.RaceMusic.Stop();
            // Stopping saves whether music is switched on; resuming plays anything only when that
            // saved value is 1.
            PlayerPrefs.SetInt("TempChangeMusic", Main.isMusic ? 1 : 0);
        }
    }
}
