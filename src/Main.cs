/*
 * Acts as the game's global hub: a MonoBehaviour singleton holding static settings and session
 * state, shared prefabs and materials, and static helpers used by the rest of the game. On Start
 * it loads a ScriptableObject resource whose string seeds the integrity hash for protected
 * PlayerPrefs, sets seasonal flags from the clock, restores the last car and may rescale car
 * prices on some platforms. Scene changes go through LoadLevel, which silences the current music
 * before loading, optionally after a one-second real-time pause. Other helpers wrap PlayerPrefs,
 * word-wrap TextMesh text, ease values, fade audio and send Unity Analytics events unless the
 * cheat flag is set, and debug output can be mirrored into an on-screen log list.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System.Security.Cryptography;
using JsonFx.Json;
using UnityEngine.Networking;

public class Main : MonoBehaviour 
{	
	public static float game_version = 0.95f;
	/// <summary>
	/// Static handle set in Awake; if several Main objects exist, it points to the one whose Awake
	/// ran last.
	/// </summary>
	public static Main I;
	public static bool isSound = true;
	public static bool isMusic = true;
	public static bool isTouch = false;
	public static bool isJoystick = false;
	public static bool isBlockInputThenLoadingLevel = false;
	public static bool isTiltWithButtons = false;
	public static bool isFPS = false;
	public static bool isLogs = false;
	public static bool isShowGDPR = false;
	public static bool isCaptureVideo = false;
	public static GFX GraphicsQuality = GFX.ULTRA;
	public static int current_car_id = 0;
	public static MainMenu main_menu;
	public static global::Level current_level;
	// Build indices of two scenes the race camera treats specially. The scripts fix only loader (0)
	// and garage (2); these two numbers are chosen here, and the build's scene list must match them.
	public enum Level { Web_14_space_rocket = 17, Surv_2_ufo_1 = 18 }
	public static int current_level_clicks = 0;
	public static float start_time_loading_scene = 0.0f;
	public static float start_realtime = 0.0f;
	public static float screen_touch_mult = 1.0f;
	public static float screen_mouse_mult = 1.0f;
	public Material crashed_car;
	public Material ghost_car;
	public Car[] cars;
	public static GameObject instance_car;
	public static GameObject instance_ghost_car;
	public GameObject expl_big;
	public GameObject expl_very_small_fast;
	public GameObject expl_very_big_fast;
	public GameObject expl_plus_small;
	public GameObject expl_plus_big;
	public LayerMask fire_layers;
	public LayerMask check_underground_layers;
	public Color color_desert_and_forest;
	public Color color_city;
	public Color color_winter;
	public GameObject wheels_dust;
	public static Transform instance_projector;
	public GameObject projector;
	public GameObject directional_light_shadows;
	public GameObject bullet_trail;
	public GameObject bullet_impact_ground;
	public GameObject smoke_for_ghost;
	public GameObject water_splash;
	public GameObject magnet_effect;
	public GameObject wood_box_smoke;
	public GameObject pumpkin_crush;
	public GameObject blood_small;
	public GameObject blood_big;
	public GameObject zombie_run_reverse_prefab;
	public objDestructorHints hp_damage_prefab;
	public static bool allow_to_show_hint_on_gameover;
	private bool is_winter = false;
	public static bool is_halloween = false;
	public Texture2D zombie_fat_normal_texture;
	public Texture2D zombie_dead_moroz_texture;
	public Material zombie_fat_material;
	public GameObject[] zombie_parts_array = new GameObject[9];
	
	public Material gameplay_gui_default;
	public Material gameplay_gui_anim;
	
	/// <summary>
	/// Width divided by height; stays at this default until UpdateAspectRatio runs, e.g. 1920x1080
	/// gives about 1.78.
	/// </summary>
	public static float aspect_ratio = 1.7f;
	
	void Awake()
	{
		I = this;
	}
	
	/// <summary>
	/// Filled by LoadMainMenu from the MainMenu resource and mixed into every protected-pref hash,
	/// so those prefs only verify when it is loaded.
	/// </summary>
	public static string secret_my;
	public static string android_id;
	/// <summary>
	/// Set before the lookup is tried, so a failed lookup is not retried and android_id stays null.
	/// </summary>
	public static bool android_id_init = false;
	
	/// <summary>
	/// Hashes a string into a 64-bit value by adding each character and then multiplying, with
	/// unsigned wrap-around on overflow, and returns it as decimal text; an empty string returns
	/// the seed itself.
	/// </summary>
	public static string CalculateFastHash(string read)
	{
		UInt64 hashedValue = 3074457345618258791ul;
		for(int i=0; i<read.Length; i++)
		{
			hashedValue += read[i];
			hashedValue *= 3074457345618258799ul;
		}
		return hashedValue.ToString();
	}
	
    void Start()
    {
		// Stops the screen from dimming or sleeping while the game is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Loads the hash secret first, so later protected-pref reads in this session can verify
		// their stored hashes.
		LoadMainMenu();

		int current_month = DateTime.Now.Month;
		int current_day = DateTime.Now.DayOfYear;
		// Winter covers December and January; is_winter is only ever switched on here, never back
		// off.
		if(current_month == 12 || current_month == 1)	// 12 = DECEMBER, 1 = JANUARY
		{
			is_winter = true;
		}
		// Day of year 298 through 317 inclusive, counted from the local clock.
		if(current_day > 297 && current_day < 318)
		{
			is_halloween = true;
		}
		
		current_car_id = Car.GetLastCarID();
		
		UpdateAspectRatio();
		
		// Only these platforms get the reduced prices; EasyBalance changes the shared Car objects,
		// so it runs once per Start.
		if(BridgePHP.sn == SN_PLATFORM.PREMIUM ||
			BridgePHP.sn == SN_PLATFORM.UNDERGROUND ||
			BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW ||
			BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS ||
			BridgePHP.sn == SN_PLATFORM.PC_INTEL ||
			BridgePHP.sn == SN_PLATFORM.PC_GAMETOP ||
			BridgePHP.sn == SN_PLATFORM.PC_STEAM)
		{
			EasyBalance();
		}
    }
	
	public static void UpdateAspectRatio()
	{
		aspect_ratio = (float)Screen.width / (float)Screen.height;
	}
	
	public static Vector2 FixTouchDelta(Touch touch)
	{
		return touch.deltaPosition;
	}
	
	/// <summary>
	/// Car 0 keeps its price; others are divided by 130 (index 1), 150 (indices 2-3) or 180 (index
	/// 4 and up), rounded, then multiplied by 100. For example 13000 at index 1 becomes 10000, and
	/// 18000 at index 4 becomes 10000. Every car's upgrades_koef, car 0 included, is halved.
	/// </summary>
	public void EasyBalance()
	{
		for(int i=0; i< cars.Length; i++)
		{
			if(i > 0)
			{
				if(i == 1)
				{
					cars[i].price = Mathf.RoundToInt(cars[i].price / 130.0f) * 100;
				}
				else if(i >= 4)
				{
					cars[i].price = Mathf.RoundToInt(cars[i].price / 180.0f) * 100;
				}
				else
				{
					cars[i].price = Mathf.RoundToInt(cars[i].price / 150.0f) * 100;
				}
			}
			cars[i].upgrades_koef /= 2.0f;
		}
	}
	
	
	/// <summary>
	/// Asks Android's advertising-ID client through JNI; any exception there is logged and the
	/// device unique identifier is used instead.
	/// </summary>
	public static string GetGoogleAdvertisingID()
	{
		string get_adID = string.Empty;
		try
		{
			AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaClass client = new AndroidJavaClass ("com.google.android.gms.ads.identifier.AdvertisingIdClient");
			AndroidJavaObject adIinfo = client.CallStatic<AndroidJavaObject> ("getAdvertisingIdInfo", currentActivity);
			get_adID = adIinfo.Call<string> ("getId").ToString();
			Main.DebugLog("advertisingID: " + get_adID);
		}
		catch(System.Exception ex)
		{
			Debug.LogError("GetGoogleAdvertisingID FAILED: " + ex.Message);
		}
		
		// A result that is empty or shorter than 20 characters is treated as no ID and replaced by
		// the device unique identifier.
		if(get_adID == string.Empty || get_adID.Length < 20)
		{
			get_adID = SystemInfo.deviceUniqueIdentifier;
		}
			
		return get_adID;
	}
	
	public static string GetDeviceUniqueID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	public static void LoadLevel(string new_lvl_name, bool is_delay = false)
	{
		// Turns the active build index into a 1-based number, so build index 0 gives 1 and takes
		// the menu-music branch.
		int current_level = SceneManager.GetActiveScene().buildIndex+1;
		
		start_time_loading_scene = Time.realtimeSinceStartup;
		if(current_level == 1)
		{
			// Stop Menu Music Before Enter GS
			if(SoundScript.MenuMusic.isPlaying)
			{
				SoundScript.MenuMusic.Stop();
			}
		}
		else if(current_level > 1)
		{
			// Car sounds are stopped only when a CarController is present in the scene being left.
			if(CarController.I != null)
			{
				SoundScript.Nitro1.Pause();
				SoundScript.Nitro2.Pause();
				
				CarController.I.myaudio.Stop();
				
				if(SoundScript.FinalScene.isPlaying)
				{
					SoundScript.FinalScene.Stop();
				}
			}
			
			// Stop Race Music
			if(SoundScript.RaceMusic.isPlaying)
			{
				// Race music keeps playing when the scene being reloaded has the same name as the
				// active one.
				if(SceneManager.GetActiveScene().name != new_lvl_name)
				{
					SoundScript.RaceMusic.Stop();
				}
			}
		}
		
		// The delayed path needs the Main instance to run the coroutine; without it the scene
		// loads at once.
		if(is_delay && Main.I != null)
		{
			I.StartCoroutine(LoadLevelWithDelay(new_lvl_name));
		}
		else
		{
			SceneManager.LoadScene(new_lvl_name);
		}
	}
	
	/// <summary>
	/// Freezes game time for one second of real time, so the wait is measured with
	/// realtimeSinceStartup rather than scaled time, then restores the time scale and loads the
	/// scene. It sets isBlockInputThenLoadingLevel for the length of the pause.
	/// </summary>
	public static IEnumerator LoadLevelWithDelay(string new_lvl_name)
	{
		isBlockInputThenLoadingLevel = true;
		
		Time.timeScale = 0.0f;
		
		float pause_end_time = Time.realtimeSinceStartup + 1.0f;
		while (Time.realtimeSinceStartup < pause_end_time)
		{
			yield return null;
		}
		
		Time.timeScale = 1.0f;
		
		SceneManager.LoadScene(new_lvl_name);
	}
	
	/// <summary>
	/// Chooses the fat zombie material's texture: in winter, levels with id 4 or 8 use
	/// zombie_dead_moroz_texture and every other case uses the normal texture. If the level or any
	/// of the three assets is missing, the material is left untouched.
	/// </summary>
	public void CheckDeadMoroz()
	{
		if(current_level != null)
		{
			if(zombie_dead_moroz_texture != null)
			{
				if(zombie_fat_normal_texture != null)
				{
					if(zombie_fat_material != null)
					{
						if(is_winter)
						{
							if(current_level.id == 4 || current_level.id == 8)
							{
								zombie_fat_material.mainTexture = zombie_dead_moroz_texture;
							}
							else
							{
								zombie_fat_material.mainTexture = zombie_fat_normal_texture;
							}
						}
						else
						{
							zombie_fat_material.mainTexture = zombie_fat_normal_texture;
						}
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Word-wraps a TextMesh by adding one word at a time and measuring the rendered width; when a
	/// word pushes the width past max_size, the text before it is trimmed and that word starts a
	/// new line. Returns the number of lines, at least 1. A single word wider than max_size still
	/// gets a line of its own.
	/// </summary>
	public static int SetText(TextMesh textMesh, string text, float max_size = 7f)
	{
		int lines_count = 1;
		string previous_text = string.Empty;
		textMesh.text = string.Empty;
		Renderer text_renderer = textMesh.GetComponent<Renderer>();
		string[] words = text.Split(' ');
		for(int i=0; i<words.Length; i++)
		{
			textMesh.text = textMesh.text + words[i] + " ";
			Vector3 text_size = text_renderer.bounds.size;
			if(text_size.x > max_size)
			{
				textMesh.text = previous_text.TrimEnd() + System.Environment.NewLine + words[i] + " ";
				lines_count++;
			}
			previous_text = textMesh.text;
		}
		return lines_count;
	}
	
	/// <summary>
	/// Gives RGB as six hex digits and drops alpha, e.g. (255,128,0,255) becomes "FF8000".
	/// </summary>
	public static string ColorToHex(Color32 color)
	{
		return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}
	
	/// <summary>
	/// Bouncy ease: value is clamped to 0-1; at 0 the curve gives 0 and at 1 the sine term is
	/// multiplied by zero, leaving exactly 1, while values in between can overshoot past end before
	/// settling.
	/// </summary>
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1.0f - value, 2.2f) + value) * (1.0f + (1.2f * (1.0f - value)));
		return start + (end - start) * value;
	}
	
	/// <summary>
	/// Exponential ease-out without clamping; start 0, end 100 and value 0.5 give 100 * (1 - 2^-5)
	/// = 96.875, and value 1 stops at about 99.9, just short of end.
	/// </summary>
	public static float easeOutExpo(float start, float end, float value)
	{
		end -= start;
		return end * (-Mathf.Pow(2.0f, -10.0f * value) + 1.0f) + start;
	}
	
	/// <summary>
	/// Fading in starts playback at volume 0 and rises to 0.7; fading out goes from the current
	/// volume to 0 and then stops the source. Progress i grows by deltaTime/timer each pass, so
	/// timer is the fade length in seconds.
	/// </summary>
	public IEnumerator FadeAudio(AudioSource _audio, float timer, Fade fadeType)
	{
		float start = (fadeType == Fade.In) ? 0.0f : _audio.volume;
		float end = (fadeType == Fade.In) ? 0.7f : 0.0f;
		float i = 0.0f;
		float step = 1.0f / timer;
		
		if(fadeType == Fade.In)
		{
			_audio.Play();
		}
		
		while(i <= 1.0f)
		{
			i += step * Time.deltaTime;
			_audio.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
		
		if(fadeType == Fade.Out)
		{
			_audio.Stop();
		}
	}
	
	public static bool HAS_KeyPlayersPrefs(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
	
	public static void DELETE_KeyPlayerPrefs(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void DELETE_ALLPlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Returns default_value whenever the key is missing, rather than relying on PlayerPrefs' own
	/// default.
	/// </summary>
	public static int GET_NormalPlayersPrefsInt(string key, int default_value = 0)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetInt(key);
		}
		return default_value;
	}

	public static string GET_NormalPlayersPrefsString(string key, string default_value = "")
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key);
		}
		return default_value;
	}


	public static void SET_NormalPlayersPrefsString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void LoadMainMenu()
	{
		try
		{
			// If the resource is missing, reading scrt throws, the error is logged and secret_my
			// keeps its previous value.
			MainMenu the_menu = (MainMenu) Resources.Load("MainMenu", typeof(MainMenu));
			secret_my = the_menu.scrt;
		}
		catch(System.Exception ex)
		{
			DebugLogError("Error getting MainMenu in Main.cs: " + ex.Message);
		}
	}
	
	/// <summary>
	/// Reads Settings.Secure.ANDROID_ID through JNI once per session; on any failure only a log
	/// line is written.
	/// </summary>
	public static void InitAndroidID()
	{
		if(!android_id_init)
		{
			android_id_init = true;
			try {
				AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject context = up.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass Secure = new AndroidJavaClass("android.provider.Settings$Secure");
				string ANDROID_ID = Secure.GetStatic<string>("ANDROID_ID");
				AndroidJavaObject contentResolver = context.Call<AndroidJavaObject> ("getContentResolver");
				android_id = Secure.CallStatic<string>("getString", contentResolver, ANDROID_ID);
				Main.DebugLog("Android ID: " + android_id);
			} catch {
				Main.DebugLog("Android ID - Error");
			}
		}
	}
	
	/// <summary>
	/// Reads an int whose key + "_hash" entry must equal CalculateFastHash of the value, secret_my
	/// and android_id joined as text, e.g. stored 50 is checked against the hash of "50" followed
	/// by the secret and the ID. A missing key returns default_value untouched; a mismatch
	/// overwrites the key with default_value and a new hash, then returns it.
	/// </summary>
	public static int GET_SecurePlayersPrefs(string key, int default_value = 0)
	{
		// Reloads the secret when it is empty, so the check does not run against a hash built
		// without it.
		if(secret_my == null || secret_my == string.Empty)
		{
			LoadMainMenu();
		}
			
		if(!HAS_KeyPlayersPrefs(key))
		{
			return default_value;
		}
		else
		{
			int stored_value = PlayerPrefs.GetInt(key);
			
			InitAndroidID();
			
			if(PlayerPrefs.GetString(key + "_hash") == CalculateFastHash(stored_value + secret_my + android_id))
			{
				return stored_value;
			}
			else
			{
				SET_SecurePlayersPrefs(key, default_value);
				return default_value;
			}
		}
	}

	/// <summary>
	/// Writes the value and its hash together; the hash depends on secret_my and android_id as they
	/// are at this moment, so reads must see the same two strings to verify.
	/// </summary>
	public static void SET_SecurePlayersPrefs(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		
		InitAndroidID();
		
		PlayerPrefs.SetString(key + "_hash", CalculateFastHash(value + secret_my + android_id));
	}
	
	public static void AnalyticsBusinessEvent(string iso_currency, decimal amount, string itemId, string receipt = "", string signature = "")
	{
		// Nothing is sent once the cheat flag is set; this check appears in every analytics helper
		// here except AnalyticsErrors.
		if(!Menu.is_cheat_used)
		{
			int _amount_cents = (int)(amount * 100);
			string _itemType = "Shop";
			
			if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY)
			{
			}
			else if(BridgePHP.sn == SN_PLATFORM.AMAZON)
			{
			}
			
			// Only Google Play and App Store purchases are reported as Unity Analytics
			// transactions, with receipt and signature passed through.
			if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE)
			{
				Analytics.Transaction(itemId, amount, iso_currency, receipt, signature);
			}
		}
	}
	
	public static void AnalyticsAddCoins(int value, string item_type, string item_id)
	{
		if(!Menu.is_cheat_used)
		{
		}
	}
	
	public static void AnalyticsDecreaseCoins(int value, string item_type, string item_id)
	{
		if(!Menu.is_cheat_used)
		{
		}
	}
	
	public static void AnalyticsTutorial(HelpItem help_item)
	{
		if(!Menu.is_cheat_used)
		{
		}
	}
	
	/// <summary>
	/// Sends two events keyed by the current level id: Level_&lt;id&gt; with status, points and
	/// ghost details, then LevelFailPerc_&lt;id&gt; holding only the distance percentage.
	/// </summary>
	public static void AnalyticsLevel(LevelStatus status, int points, bool is_ghost = false, string win_or_lose = "", int dist_perc = 0)
	{
		if(!Menu.is_cheat_used)
		{
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("Status", status.ToString());
			paramz.Add("Points", points);
			// Reports "no" for non-ghost runs; otherwise the caller's win_or_lose string is
			// stored.
			paramz.Add("Ghost", (!is_ghost) ? "no" : win_or_lose);
			paramz.Add("GhostIsFriend", Menu.replay_is_friends);
			
			Analytics.CustomEvent("Level_" + current_level.id, paramz);
			
			// UNITY
			string event_name = "LevelFailPerc_" + current_level.id;
			paramz = new Dictionary<string, object>();
			paramz.Add("Perc", dist_perc);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsLevelCompleteAttempts()
	{
		if(!Menu.is_cheat_used)
		{
			int _attemptsToPass = current_level.GetAttempts();
			
			// UNITY
			string event_name = "LevelCompleteAttempts_" + current_level.id;
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("Attempts", _attemptsToPass);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsScreenshotPosted(ShareType share_type)
	{
		if(!Menu.is_cheat_used)
		{
			string value = share_type.ToString();
			
			// UNITY
			string event_name = "ScreenshotPosted";
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("Type", value);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsPurchaseNotValid(int type_validation)
	{
		if(!Menu.is_cheat_used)
		{
			// UNITY
			string event_name = "PurchaseNotValid";
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("Type", type_validation);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsAchComplete(int ach_id)
	{
		if(!Menu.is_cheat_used)
		{
			// UNITY
			string event_name = "AchComplete";
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("ID", ach_id);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsResetProfile(int complete_lvls)
	{
		if(!Menu.is_cheat_used)
		{
			// UNITY
			string event_name = "ResetProfile";
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("complete_lvls", complete_lvls);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsSyncProfile(string sync_type)
	{
		if(!Menu.is_cheat_used)
		{
			// UNITY
			string event_name = "SyncProfile";
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("Type", sync_type);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	/// <summary>
	/// Not gated by the cheat flag, so errors are reported in every session.
	/// </summary>
	public static void AnalyticsErrors(string error_text)
	{
		// UNITY
		string event_name = "LogError";
		Dictionary<string, object> paramz = new Dictionary<string, object>();
		paramz.Add("Error", error_text);
		Analytics.CustomEvent(event_name, paramz);
	}
	
	public static void AnalyticsShowSaveFuelWindow(int fuel_used_perc)
	{
		if(!Menu.is_cheat_used)
		{
			// UNITY
			string event_name = "LevelShowSaveFuelWindow_" + current_level.id;
			Dictionary<string, object> paramz = new Dictionary<string, object>();
			paramz.Add("Fuel", fuel_used_perc);
			Analytics.CustomEvent(event_name, paramz);
		}
	}
	
	public static void AnalyticsAdmobClick(string click_window)
	{
		int _attempts = current_level.GetAttempts();
	}
	
	public static void AnalyticsDonateButtonClick()
	{
	}
	
	public static void AnalyticsRewarded(string rewarded_type)
	{
	}
	
	public static void AnalyticsPromo(string promo_id)
	{
	}

	/// <summary>
	/// Writes only in the editor or when isLogs is on, and also copies the line to the on-screen
	/// log.
	/// </summary>
	public static void DebugLog(object text)
	{
		if(Application.isEditor || isLogs)
		{
			Debug.Log(text);
			DebugLogTest(text.ToString());
		}
	}
	
	// SHOW_LOGS
	public static void DebugLogTest(string text)
	{
		// The on-screen log needs isFPS, isLogs, Translate.lang_id 8 and a Menu with a test_logs
		// object; if any is missing the text is dropped.
		if(Main.isFPS)
		{
			if(Main.isLogs)
			{
				if(Translate.lang_id == 8)
				{
					if(Menu.I != null)
					{
						if(Menu.I.test_logs != null)
						{
							if(!Menu.I.test_logs.gameObject.activeSelf)
							{
								Menu.I.test_logs.gameObject.SetActive(true);
							}
							// Long lines are cut to their first 199 characters before being
							// stored.
							if(text.Length > 200)
							{
								text = text.Substring(0,199);
							}
							
							Menu.I.test_logs_list.Add(text);
							
							DrawLogs();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows at most 29 entries. The scroll offset is limited to 0..count-29 and counts back from
	/// the newest entry: with 40 entries and scroll 0 the window is 11..39; with scroll 5 it starts
	/// at 6 and ends at 34. The header shows the first shown index and the total.
	/// </summary>
	public static void DrawLogs()
	{
		int count = Menu.I.test_logs_list.Count;
		int maxVisibleLogs = 29;
		
		Menu.I.test_logs_scroll = Mathf.Clamp(Menu.I.test_logs_scroll, 0, (count > maxVisibleLogs) ? count - maxVisibleLogs : 0);
		
		int n = Mathf.Clamp(count - maxVisibleLogs - (int)Menu.I.test_logs_scroll, 0, count - maxVisibleLogs - (int)Menu.I.test_logs_scroll);
		
		string text = "LOGS (" + n + "/" + count + "): " + System.Environment.NewLine;
		
		if(count - n > maxVisibleLogs)
		{
			count = n + maxVisibleLogs;
		}
		
		for(int i = n; i < count; i++)
		{
			if(i < Menu.I.test_logs_list.Count)
			{
				text += Menu.I.test_logs_list[i] + System.Environment.NewLine;
			}
		}
		
		Menu.I.test_logs.text = text;
	}
	
	/// <summary>
	/// Logs to the Unity console, to the on-screen log when its conditions hold, and to analytics
	/// as a LogError event.
	/// </summary>
	public static void DebugLogError(string text)
	{
		Debug.LogError(text);
		
		Main.DebugLogTest(text);
		
		AnalyticsErrors(text);
	}
}

/// <summary>
/// Resource asset loaded by LoadMainMenu from a Resources path named "MainMenu"; its scrt string
/// becomes the protected-pref secret.
/// </summary>
public class MainMenu : ScriptableObject
{
	public string scrt;
	public string gggl;
}
