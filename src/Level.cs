/*
 * Runs one node of the level-select map. From other levels' saved points it decides whether the
 * node is shown, fades in the road to a newly opened node, tints its point and cursor, and fills
 * the task and star panels when the node is the selected level. Per-level progress is stored in
 * preferences under keys made from "l", the id and a suffix, and read and written through Main's
 * helpers. Unlock checks call GetCurrentPoints on other levels, so they use stored values and not
 * cached fields. A random level picks a new car and setting once its saved timestamp is 1440
 * minutes old; UpdateParams checks this while the map window is current, and Update checks it
 * every frame.
 */
#pragma warning disable 168
#pragma warning disable 219
using UnityEngine;
using System;

public class Level : MonoBehaviour
{
	/// <summary>
	/// Survive mode is detected by scene id alone, so a survive level can have any id.
	/// </summary>
	public bool is_survive
	{
		get
		{
			return scene_id == "_survive";
		}
	}

	/// <summary>
	/// Level kinds are carved out of id ranges: extreme is 13–20, halloween is 21–29 (29 is also
	/// low-gravity), and transport is 30 and up. GetLevelName numbers each kind from 1 by
	/// subtracting 12, 20 or 29.
	/// </summary>
	public bool is_extreme
	{
		get
		{
			return id >= 13 && id <= 20;
		}
	}

	public bool is_halloween
	{
		get
		{
			return id >= 21 && id <= 29;
		}
	}

	public bool is_low_gravity
	{
		get
		{
			return id == 29;
		}
	}

	public bool is_transport
	{
		get
		{
			return id >= 30;
		}
	}

	Transform trans;

	public string translate_key;

	public int id;

	public GameObject xiaoshouzhi;

	public string scene_id;

	public LvlSetting lvl_setting;

	public Transform cursor_trans;

	public Renderer cursor_ren;

	public Renderer point_ren;

	public TextMesh name_label;

	public TextMesh time_label;

	public Renderer road_renderer;

	public Transform ghost_trans;

	bool is_already_animated;

	/// <summary>
	/// Task entries are matched by index to the menu's task panel slots, so entry i drives panel i.
	/// </summary>
	public LevelTasks[] tasks = new LevelTasks[3];

	public Renderer[] stars = new Renderer[3];

	public bool is_random_lvl;

	public Level unlocked_after_lvl;

	public bool is_random_lvl_test;

	public int current_points;

	public int completed_tasks;

	// for ghosts
	public bool is_playable_with_ghost = true;
	public Replay[] replay;
	public float replay_next_time_loading;
	public Replay[] replay_friends;
	public float replay_next_time_loading_friends;
	public Rating[] halloween_rating;
	public float halloween_rating_next_time_loading;

	float road_anim_time;

	/// <summary>
	/// Minutes between random-level regenerations: 24 * 60 = 1440.
	/// </summary>
	int lvl_rnd_timeout = 24 * 60;

	/// <summary>
	/// Set only by RandomLvlInit. It stays default(DateTime) until a saved time parses or a new
	/// level is generated.
	/// </summary>
	DateTime last_generate_time;
	
	/// <summary>
	/// Set to -1 when no road animation is pending. Update fades a road only while this is 0 or
	/// more.
	/// </summary>
	public static int last_finished = -1;

	
	public void Awake()
	{
		this.trans = this.transform;
		
		// Test random levels exist only in the editor. In a build they are switched off before any
		// update runs.
		if(is_random_lvl && is_random_lvl_test && !Application.isEditor)
		{
			this.gameObject.SetActive(false);
		}
	}

	
	public void UpdateParams()
	{
		// Stays true unless a prerequisite check below fails. Menu.is_all_avaiable shows the node
		// anyway.
		bool continue_flag = true;

		if(!this.cursor_trans.gameObject.activeSelf) // обновление прозрачности переключаемых объектов, после смены кампания/экстрим
			this.SetVisibility(true);

		if(!is_random_lvl)
		{
			// Extreme, halloween and transport levels that have a linked level open once that
			// level has any points. Without a link they fall through to the loop below.
			if((is_extreme || is_halloween || is_transport) && unlocked_after_lvl != null)
			{
				if(unlocked_after_lvl.GetCurrentPoints() == 0)
				{
					continue_flag = false;
				}
			}
			else
			{
				foreach(Level l in Menu.I.levels)
				{
					// A campaign level with id 1–8 needs level id-1 to have points; for example,
					// level 5 stays hidden while level 4 scores 0. Survive needs every
					// ghost-playable level to have points. Id 0 and unlinked ids above 8 are never
					// blocked here.
					if(((this.id > 0 && this.id <= 8 && this.id - 1 == l.id && !is_survive) || (this.is_survive && l.is_playable_with_ghost)) && l.GetCurrentPoints() == 0)
					{
						continue_flag = false;
					}
				}
			}
		}
		else if(is_random_lvl)
		{
			// A test random level needs level 1 to have points, and outside the editor it is
			// hidden in every case.
			if(is_random_lvl_test)
			{
				foreach(Level l in Menu.I.levels)
				{
					if(l.id == 1)
					{
						if(l.GetCurrentPoints() == 0)
						{
							continue_flag = false;
						}
					}
				}

				if(!Application.isEditor)
					continue_flag = false;
			}
			else
			{
				// A non-test random level with no linked level stays hidden.
				continue_flag = unlocked_after_lvl != null && unlocked_after_lvl.GetCurrentPoints() > 0 ? true : false;
			}

		}

		
		if(!continue_flag && !Menu.is_all_avaiable)
		{
			// The road is hidden as well, and the early return skips all the tinting below.
			this.gameObject.SetActive(false);

			if(this.road_renderer != null)
				this.road_renderer.gameObject.SetActive(false);

			return;
		}
		else
			this.gameObject.SetActive(true);

		
		// is_already_animated is set only by Update after the fade has finished. Until then this
		// block runs on every call.
		if(!is_already_animated && road_renderer != null)
		{

			// The road animates only for the level just opened by last_finished; a level of the second
			// kind without unlocked_after_lvl does not animate.
			if(	(!is_random_lvl && !is_extreme && !is_halloween && !is_transport && last_finished+1 == id)
				|| ((is_random_lvl || is_extreme || is_halloween || is_transport) && unlocked_after_lvl != null && unlocked_after_lvl.id == last_finished)
				)
			{
				// Hiding the children, cursor included, makes Update re-show them once the 0.75 s
				// fade ends. The road starts fully transparent.
				SetVisibility(false);
				road_anim_time = Time.time + 0.75f;

				Color c = Color.white;
				c.a = 0f;
				road_renderer.material.color = c;

				road_renderer.gameObject.SetActive(true);
			}
			else
			{
				road_renderer.gameObject.SetActive(true);
			}
		}


		// Random levels are regenerated here only while the map window is on screen.
		if(is_random_lvl && Menu.I.w_map == WindowGUI.current)
		{
			RandomLvlInit();
		}


		// Refreshes current_points before it is used for the point colour below.
		GetCurrentPoints();
		
		if(is_playable_with_ghost && this.ghost_trans != null)
			this.ghost_trans.gameObject.SetActive(false);

		GetCurrentStars(true);

		if(this.is_survive)
		{
			this.point_ren.material.color = Menu.I.map_point_red;
		}
		else if(is_transport)
		{
			// Transport levels count as done by saved fuel canisters, not by points.
			this.point_ren.material.color = GetFuelCanisters() <= 0 ? Menu.I.map_point_orange : Menu.I.map_point_green;
		}
		else
		{
			this.point_ren.material.color = current_points <= 0 ? Menu.I.map_point_orange : Menu.I.map_point_green;
		}

		this.cursor_ren.material.color = (this == Main.current_level) ? Menu.I.map_cursor_red : new Color(0, 0, 0);
		this.cursor_ren.gameObject.SetActive(this == Main.current_level);

		
		this.TranslateLvlName();
	}

	public void TranslateLvlName()
	{
		if(this.name_label != null)
		{
			this.name_label.text = this.GetLevelName();
		}
	}

	public string GetLevelName()
	{
		if(Translate.I == null)
		{
			return "Level ?";
		}

		// With no translate_key, a name is generated from the id: 31 gives "TRANSPORT 2", 15 gives
		// "EXTREME 3", 29 gives "HALLOWEEN 9".
		if(translate_key == string.Empty)
		{
			if(this.is_transport)
			{
				return Translate.I.DoTranslate("TRANSPORT") + " " + (this.id - 29);
			}
			else
			if(this.is_halloween)
			{
				return Translate.I.DoTranslate("HALLOWEEN") + " " + (this.id - 20);
			}
			else
			if(this.is_extreme)
			{
				return Translate.I.DoTranslate("EXTREME") + " " + (this.id - 12);
			}
			else
			{
				return Translate.I.DoTranslate("LEVEL") + " " + this.id;
			}
		}

		return Translate.I.DoTranslate(translate_key);
	}

	public int GetCurrentPoints()
	{
		// Overwrites the cached field on every call. For id 5 the key is "l5".
		current_points = Main.GET_SecurePlayersPrefs("l" + id,  0);

		return current_points;
	}

	public void SetPoints(int _points)
	{
		current_points = _points;

		Main.SET_SecurePlayersPrefs("l" + id, _points);
	}

	public int GetAttempts()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "att", 0);
	}

	void SetAttempts(int new_attempts)
	{
		Main.SET_SecurePlayersPrefs("l" + id + "att", new_attempts);
	}

	/// <summary>
	/// Read-modify-write on "l&lt;id&gt;att"; the first call returns 1.
	/// </summary>
	public int IncrementAttempts()
	{
		int old_att = GetAttempts ();
		int new_att = old_att + 1;
		SetAttempts (new_att);

		return new_att;
	}

	public int GetRaceTime()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "t", 0);
	}

	public void SetRaceTime(int _race_time)
	{
		Main.SET_SecurePlayersPrefs("l" + id + "t", _race_time);
	}
	
	public int GetReplayPointsTEMP()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "replay_points", 0);
	}
	
	public void SetReplayPointsTEMP(int _points)
	{
		Main.SET_SecurePlayersPrefs("l" + id + "replay_points", _points);
	}
	
	public void DeleteReplayPointsTEMP()
	{
		Main.DELETE_KeyPlayerPrefs("l" + id + "replay_points");
	}
	
	public bool HasReplayPathTEMP()
	{
		return Main.HAS_KeyPlayersPrefs("l" + id + "replay");
	}
	
	public string GetReplayPathTEMP()
	{
		return Main.GET_NormalPlayersPrefsString("l" + id + "replay", string.Empty);
	}
	
	public void SetReplayPathTEMP(string replay_path)
	{
		Main.SET_NormalPlayersPrefsString("l" + id + "replay", replay_path);
	}
	
	public void DeleteReplayPathTEMP()
	{
		Main.DELETE_KeyPlayerPrefs("l" + id + "replay");
	}
	
	public int GetDistance()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "d", 0);
	}
	
	public void SetDistance(int _distance)
	{
		Main.SET_SecurePlayersPrefs("l" + id + "d", _distance);
	}
	
	public int GetPumpkins()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "p", 0);
	}

	/// <summary>
	/// Returns the count of the last PumpkinsKill task, or 0 if there is none.
	/// </summary>
	public int GetPumkinsMAX()
	{
		int count = 0;
		if(this.tasks.Length > 0)
		{
			for(int i = 0; i < this.tasks.Length; i++)
			{
				if(this.tasks[i].type == TaskType.PumpkinsKill)
				{
					count = this.tasks[i].count;
				}
			}
		}

		return count;
	}
	
	public void SetPumpkins(int _pumpkins)
	{
		Main.SET_SecurePlayersPrefs("l" + id + "p", _pumpkins);
	}

	public int GetFuelCanisters()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "c", 0);
	}

	public void SetFuelCanisters(int _canisters)
	{
		Main.SET_SecurePlayersPrefs("l" + id + "c", _canisters);
	}

	public static int GetTaskValue(TaskType task_type, int lvl_id = -1)
	{
		// -1 means the selected level, so Main.current_level must be set.
		if(lvl_id == -1)
			lvl_id = Main.current_level.id;

		return Main.GET_SecurePlayersPrefs("l" + lvl_id + "t" + (int)task_type, 0);
	}

	public static void SetTaskValue(TaskType task_type, int value, int lvl_id = -1)
	{
		if(lvl_id == -1)
			lvl_id = Main.current_level.id;

		// Keeps the best value only: with 3 stored, 2 is ignored and 5 is saved. Zero and negative
		// values are never written.
		if(value > 0 && value > GetTaskValue(task_type, lvl_id))
			Main.SET_SecurePlayersPrefs("l" + lvl_id + "t" + (int)task_type, value);
	}

	public string GetRandomLevelPath()
	{
		return Main.GET_NormalPlayersPrefsString("l" + id + "_random_path", string.Empty);
	}

	public void SetRandomLevelPath(string _json)
	{
		Main.SET_NormalPlayersPrefsString("l" + id + "_random_path", _json);
	}

	/// <summary>
	/// Counts one star for each task whose stored value reaches its count. For example, a count of
	/// 10 with a stored 12 clamps to 10 and shows "10/10". A FuelCanister task replaces the running
	/// total with a canister count: the live in-race count outside the garage, the saved one in the
	/// garage. Tasks with count 0, and PumpkinsKill tasks, give no star and show "---".
	/// </summary>
	public int GetCurrentStars(bool is_update_gui = false)
	{
		int stars_count = 0;

		for(int i = 0; i < tasks.Length; i++)
		{
			if(tasks[i].count > 0 && tasks[i].type != TaskType.PumpkinsKill)
			{
				if(tasks[i].type == TaskType.FuelCanister)
				{
					stars_count = !Menu.is_garage ? CarController.fuel_canister_count : GetFuelCanisters();
				}
				else
				{
					int value = Level.GetTaskValue(tasks[i].type, id);
					value = Mathf.Clamp(value, 0, tasks[i].count);

					// Only the selected level writes the map and loader task panels, and both get
					// the same texture and text.
					if(is_update_gui && this == Main.current_level)
					{
						Material icon_mat = Menu.I.map_panel_tasks[i].icon.material;
						Texture icon_tex = Menu.I.map_tasks_textures[(int)tasks[i].type];
						Menu.I.loader_panel_tasks[i].icon.material.mainTexture = icon_tex;
						icon_mat.mainTexture = icon_tex;

						TextMesh t_label = Menu.I.map_panel_tasks[i].text;
						string str = value.ToString() + "/" + tasks[i].count.ToString();
						Menu.I.loader_panel_tasks[i].text.text = str;
						t_label.text = str;
					}

					if(value >= tasks[i].count)
					{
						stars_count ++;
						if(is_update_gui && this == Main.current_level)
						{
							Material icon_mat = Menu.I.map_panel_tasks[i].icon.material;
							Color new_color = Color.white;
							Menu.I.loader_panel_tasks[i].icon.material.color = new_color;
							icon_mat.color = new_color;
						}
					}
					else
					{
						if(is_update_gui && this == Main.current_level)
						{
							Material icon_mat = Menu.I.map_panel_tasks[i].icon.material;
							Color new_color = Menu.I.inactive_color;
							Menu.I.loader_panel_tasks[i].icon.material.color = new_color;
							icon_mat.color = new_color;
						}
					}
				}
			}
			else
			{
				if(is_update_gui && this == Main.current_level)
				{
					Menu.I.map_panel_tasks[i].icon.material.color = Menu.I.inactive_color;
					Menu.I.map_panel_tasks[i].text.text = "---";
				}
			}
		}
		
		if(is_update_gui)
		{
			Color black_color = new Color(0, 0, 0, 0.4f);
			Color red_color = Menu.I.color_red_text;
			red_color.a = 0.4f;

			// Star i lights when stars_count is at least i+1; 2 stars light indices 0 and 1.
			// complete_stars belong to the menu, so the last level that runs with is_update_gui
			// sets them.
			for(int i = 0; i < stars.Length; i++)
			{
				if(this == Main.current_level)
				{
					Material s_color_mat = Menu.I.lvl_stars[i].material;
					Color new_color = (stars_count < (i + 1))? Menu.I.inactive_color : Color.white;
					Menu.I.loader_lvl_stars[i].material.color = new_color;
					s_color_mat.color = new_color;
				}

				this.stars[i].material.color = (stars_count < (i + 1))? black_color : new Color(0, 0, 0);

				//complete
				Menu.I.complete_stars[i].material.color = (stars_count < (i + 1))? red_color : Menu.I.color_red_text;
			}
		}

		return stars_count;
	}




	/// <summary>
	/// Choosing the selected level again goes to the garage with a mouse. With a gamepad it counts
	/// clicks and refreshes the map on exactly the second click. Choosing another level first
	/// clears the multiplayer and ghost flags.
	/// </summary>
	public void Select()
	{
		if(Main.current_level == this)
		{
			if(Menu.IsGamepadAvailable())
			{
				Main.current_level_clicks ++;

				if(Main.current_level_clicks == 2)
					Menu.I.UpdateMap();
			}
			else
				Menu.I.ClickMapToGarage();
		}
		else
		{
			if(Menu.IsGamepadAvailable())
			{
				Main.current_level_clicks = 1;
			}
			
			CarController.is_multiplayer = false;
			CarController.is_play_with_ghost = CarController.is_multiplayer;
			
			Main.current_level = this;
			Menu.I.UpdateMap();
		}


		// These keys hide the xiaoshouzhi object in Update once levels 0 or 1 have been selected.
		if(id == 0)
		{
			if(!PlayerPrefs.HasKey("xiaoshouzhi"))
				PlayerPrefs.SetInt("xiaoshouzhi",1);
		}
		else
		if(id == 1)
		{
			if(!PlayerPrefs.HasKey("xiaoshouzhi1"))
				PlayerPrefs.SetInt("xiaoshouzhi1",1);
		}
	}






	void RandomLvlInit()
	{
		string pref_key = "l" + id + "_respawn_time";
		DateTime now = DateTime.Now;

		try
		{
			// A missing key falls back to now, which gives a zero difference. A parse failure
			// keeps the previous field value, and on the first run that is default(DateTime), so
			// the difference is huge.
			this.last_generate_time = DateTime.Parse(Main.GET_NormalPlayersPrefsString(pref_key, now.ToString()));
		}
		catch
		{
			Main.DebugLogError("Fail parse lvl datetime.");
		}

		TimeSpan ts = now - last_generate_time;

		Main.DebugLog("last_generate_time: " + last_generate_time + ". Diff mins: " + ts.TotalMinutes);

		// Regenerates when the key is absent or 1440 or more minutes have passed.
		if(!Main.HAS_KeyPlayersPrefs(pref_key) || ts.TotalMinutes >= lvl_rnd_timeout)
		{
			Main.DebugLog("Generate random lvl.");

			int dist = GetDistance();
			if(dist > 0)
				SetDistance(0);

			SetPoints(0);
			SetRandomLevelPath(string.Empty);

			// Clears the endless-level random values shared across all levels before a new car and
			// setting are picked.
			EndlessLevel.random_values.Clear();

			int car_id = SetRandomCar();
			int setting_id = SetRandomSetting();

			if(Main.current_level == this)
			{
				Menu.I.random_lvl_car_label.text = Main.I.cars[car_id].name;
				Menu.I.random_lvl_setting_label.text = Translate.I.DoTranslate("LEVEL") + ": " + Translate.I.DoTranslate(((LvlSetting)setting_id).ToString());

				Menu.I.SetStatusButtonGO(Menu.I.map_go, true);
			}
			
			this.last_generate_time = now;
			// Saving now makes the next regeneration wait 1440 minutes.
			Main.SET_NormalPlayersPrefsString(pref_key, this.last_generate_time.ToString());

			if(this.time_label != null)
				time_label.text = string.Empty;
			
			this.point_ren.material.color = Menu.I.map_point_orange;
		}
	}

	public void CheckRandomLvlNotificatons()
	{
		if(MyNotifications.is_active == 1 && !this.is_random_lvl_test)
		{
			// The notification fires at the same moment Update would regenerate.
			DateTime push_time = this.last_generate_time.AddMinutes(lvl_rnd_timeout);
			Main.DebugLog("Random lvl time notifications: " + push_time);
			MyNotifications.PushLocalStart(push_time, Translate.I.DoTranslate("RANDOM_LVL_RESPAWN"), "l_rnd", 4);
		}
	}

	public int GetRandomSetting()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "_setting", 0);
	}

	/// <summary>
	/// Starts with 1 option and adds one for each of levels 2, 3 and 4 that has points.
	/// Random.Range on ints excludes its maximum, so with 2 and 3 done, r=3 and the setting is 0, 1
	/// or 2.
	/// </summary>
	int SetRandomSetting()
	{
		int r = 1;

		foreach(Level l in Menu.I.levels)
		{
			if(l.id == 2 && l.GetCurrentPoints() > 0)
				r++;

			if(l.id == 3 && l.GetCurrentPoints() > 0)
				r++;

			if(l.id == 4 && l.GetCurrentPoints() > 0)
				r++;
		}
		
		r = UnityEngine.Random.Range(0, r);
		Main.SET_SecurePlayersPrefs("l" + id + "_setting", r);
		return r;
	}

	public int GetRandomCar()
	{
		return Main.GET_SecurePlayersPrefs("l" + id + "_car", 0);
	}

	/// <summary>
	/// r becomes the highest index in the unbroken run of available cars from 0. The last car is
	/// never checked. With 0–2 available and 3 not, r=2 and the pick is 0–2. If car 0 is
	/// unavailable, the pick is 0.
	/// </summary>
	int SetRandomCar()
	{
		int l = Main.I.cars.Length;
		int r = 0;
		for(int i = 0; i < l - 1; i++)
		{
			if(Car.CurrentAvailable(i))
			{
				r = i;
			}
			else
			{
				break;
			}
		}

		r = UnityEngine.Random.Range(0, r + 1);

		Main.SET_SecurePlayersPrefs("l" + id + "_car", r);
		return r;
	}



	void OnEnable()
	{
		this.GhostAnim();
	}
	
	void Update()
	{
		if(id == 0)
			xiaoshouzhi.SetActive(!PlayerPrefs.HasKey("xiaoshouzhi"));
		else
		if(id == 1)
			xiaoshouzhi.SetActive(!PlayerPrefs.HasKey("xiaoshouzhi1"));



		if(Main.current_level == this)
		{
			// The cursor spins 100 degrees per second.
			this.cursor_trans.Rotate(Vector3.forward, Time.deltaTime * 100);
		}

		GhostAnim();

		// road anim
		if(!is_already_animated && Level.last_finished >= 0 && road_renderer != null)
		{
			if(road_anim_time > Time.time)
			{
				Color c = Color.white;
				c.a = 0f;
				// Lerp factor is remaining time × 1.33: about 1 (transparent) when 0.75 s remain,
				// and 0 (white) at the end.
				road_renderer.material.color = Color.Lerp(Color.white, c, (road_anim_time - Time.time) * 1.33f);
			}
			else
			{
				// Finishes only if the cursor was hidden, which is the state SetVisibility(false)
				// left when the animation started.
				if(!this.cursor_trans.gameObject.activeSelf)
				{
					this.SetVisibility(true);
					this.is_already_animated = true;
				}
			}
		}


		if(is_random_lvl)
		{
			if(this.time_label != null)
			{
				// Time left until the next regeneration; at zero or below, the level is
				// regenerated this frame.
				TimeSpan ts = last_generate_time.AddMinutes(lvl_rnd_timeout) - DateTime.Now;
				if(ts.TotalSeconds <= 0)
				{
					RandomLvlInit();
					Main.DebugLog("RandomLvlInit. diff.TotalSeconds: " + ts.TotalSeconds);
				}

				string str = string.Empty;

				// An unplayed random level that is not selected shows no countdown.
				if(this.current_points == 0 && this != Main.current_level)
				{
					return;
				}

				// Only hours are formatted, which is enough because the timeout is under a day;
				// for example "5:07:09".
				str = string.Format("{0}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds );

				this.time_label.text = this.current_points == 0 ? string.Empty : str;


				if(Main.current_level == this)
				{
					Menu.I.random_lvl_time_label.text = Translate.I.DoTranslate("NEXT_IN") + ": " + str;
				}
			}

		}
	}

	void GhostAnim()
	{
		if(this.ghost_trans != null && this.ghost_trans.gameObject.activeSelf)
		{
			Vector3 rot = this.ghost_trans.localRotation.eulerAngles;
			// Sways between -3 and 17 degrees with a period of about 6.28 s.
			rot.z = 7f + Mathf.Sin(Time.time) * 10f;
			this.ghost_trans.localRotation = Quaternion.Euler(rot);
		}
	}



	/// <summary>
	/// Sums levels 0–8 only. The cache option uses each level's last-read current_points.
	/// </summary>
	public static int GrandTotalPoints(bool is_use_cache = false)
	{
		int result = 0;
		foreach(Level level in Menu.I.levels)
		{
			if(level.id >= 0 && level.id <= 8)
			{
				result += !is_use_cache ? level.GetCurrentPoints() : level.current_points;
			}
		}

		return result;
	}
	
	public static int GetTotalHalloweenAttemps()
	{
		return Main.GET_SecurePlayersPrefs("hlwn_total_att", 0);
	}
	
	public static void SetTotalHalloweenAttemps(int new_attempts)
	{
		Main.SET_SecurePlayersPrefs("hlwn_total_att", new_attempts);
	}

	/// <summary>
	/// Toggles every direct child except the ghost, which is hidden whenever the level is
	/// ghost-playable. On two platforms, showing level 3 also sets the menu's lock marker from the
	/// full-game flag.
	/// </summary>
	void SetVisibility(bool is_active)
	{
		if(this.is_playable_with_ghost && this.ghost_trans != null)
			this.ghost_trans.gameObject.SetActive(false);

		foreach(Transform trns in this.trans)
		{
			if(this.ghost_trans != trns)
				trns.gameObject.SetActive(is_active);
		}
		
		if(BridgePHP.sn == SN_PLATFORM.RENBEMEX || BridgePHP.sn == SN_PLATFORM.PC_INTEL)
		{
			if(id == 3 && is_active)
			{
				if(!Menu.is_unlock_full_game)
					Menu.I.map_3lvl_locked.SetActive(true);
				else
					Menu.I.map_3lvl_locked.SetActive(false);
			}
		}
	}
}
