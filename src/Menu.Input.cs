/*
 * Runs the menu's per-frame input and animation. Each Update reacts to keys and screen resizes,
 * pulses colors on the current window, and turns a tap on a menu collider into a click through
 * PreClick, which tints the button, plays a sound and starts the ClickButton coroutine. Gamepad
 * navigation works on window_buttons, which JoystickLoadBoxColliders rebuilds from the open
 * window. PreJoystickUse and JoystickUse choose the next button by direction, and
 * JoystickSetNextButton and DisableCurrentButton keep current_button and its saved color in step.
 * RespawnCar, CarNext, CarPrev and CheckStarterPackBlock manage the garage car and its offers.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Menu : MonoBehaviour {

	/// <summary>
	/// The color and scale animations run before the early return for blocked input further down,
	/// so they keep playing while a level loads or the block screen is shown.
	/// </summary>
	void Update() {
		FiveRewardTime();
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Escape();
		}
		// These keys only work inside the editor; built players skip the whole block.
		if(Application.isEditor) {
			if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.X)) {
				Main.DELETE_KeyPlayerPrefs("co");
				Car.SetHP(100, -1);
				Main.DebugLog("Delete coins");
			}
			if(Input.GetKeyDown(KeyCode.C)) {
				cam_menu.enabled = !cam_menu.enabled;
			}

			
			if(Input.GetKeyDown(KeyCode.P)) {
				// The file name carries the resolution and local time, and gets a "_no_gui" suffix
				// when the menu camera was turned off with C.
				Application.CaptureScreenshot("Screenshot_" + Screen.width + "x" + Screen.height + System.DateTime.Now.ToString("__yyyy-MM-dd-hh-mm-ss") + (cam_menu.enabled ? string.Empty : "_no_gui") + ".png");
			}
			if(Input.GetKeyDown(KeyCode.H)) {
				Purchaser.I.BuyProductID("promo_pack4_4");
			}
			
			if(Input.GetKeyDown(KeyCode.Z)) {
				PlayerPrefs.DeleteKey("d8");
			}
			if(Input.GetKeyDown(KeyCode.X)) {
				w_special_pack_2.Show(false);
			}
			if(Input.GetKeyDown(KeyCode.F) && !CarController.is_gameover && !is_tutorial_paused) // Pause
			{
				// A time scale below 1 counts as paused, so F resumes; at full speed it pauses.
				if(Time.timeScale < 1f)
				{
					ResumePause(false);
				}
				else
				{
					Pause(false, false);
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.F)) {
			FullScreen();
		}
		// The stored size is updated at once, so each change schedules a single
		// ChangeScreenOrthographicSize call 0.1 s later instead of one per frame.
		if(last_screen_width != Screen.width || last_screen_height != Screen.height) {
			last_screen_height = Screen.height;
			last_screen_width = Screen.width;
			Invoke("ChangeScreenOrthographicSize", 0.1f);
		}
		
		if(WindowGUI.current == w_garage) {
			ShopItemsLightAnimation();
			
			if(is_anim_arrow_car_prev) {
				// PingPong of elapsed time times 1.5 runs t from 0 to 1 and back every 1.33 s. A
				// hovered arrow blends the same two colors scaled by hover_color_transp.
				float t = Mathf.PingPong((Time.realtimeSinceStartup - Main.start_realtime) * 1.5f, 1f);
				if(button_hover_ren == arrow_car_prev_ren) {
					arrow_car_prev_ren.material.color = Color.Lerp(arrow_car_orig_color * hover_color_transp, arrow_car_anim_color * hover_color_transp, t);
				} else {
					arrow_car_prev_ren.material.color = Color.Lerp(arrow_car_orig_color, arrow_car_anim_color, t);
				}
			} else if(is_anim_arrow_car_next) {
				float t = Mathf.PingPong((Time.realtimeSinceStartup - Main.start_realtime) * 1.5f, 1f);
				if(button_hover_ren == arrow_car_next_ren) {
					arrow_car_next_ren.material.color = Color.Lerp(arrow_car_orig_color * hover_color_transp, arrow_car_anim_color * hover_color_transp, t);
				} else {
					arrow_car_next_ren.material.color = Color.Lerp(arrow_car_orig_color, arrow_car_anim_color, t);
				}
			}
			
			if(is_available_car_buy) {
				float t = Mathf.PingPong(Time.realtimeSinceStartup * 1.5f, 1f);
				if(button_hover_ren == car_buy_renderer) {
					car_buy_renderer.material.color = Color.Lerp(Color.white * hover_color_transp_light, item_color_anim_2_without_transp * hover_color_transp_light, t);
				} else {
					car_buy_renderer.material.color = Color.Lerp(Color.white, item_color_anim_2_without_transp, t);
				}
			}
		}
		else if(WindowGUI.current == w_map)
		{
			if(replay_loading.gameObject.activeSelf)
			{
				replay_loading.gameObject.SetActive(false);
			}
			
			// While the hint timer is still in the future, the title blends between white and
			// orange based on the time left.
			if(replay_hint_timer > 0f && replay_hint_timer > Time.realtimeSinceStartup)
			{
				replay_title_textmesh.color = Color.Lerp(Color.white, shop_item_orange, Mathf.PingPong((replay_hint_timer - Time.realtimeSinceStartup) * 1.5f, 1f));
			}
			if(Main.current_level != null && Main.current_level.is_playable_with_ghost && ReplayController.current_replay != null)
			{
				// The pulse only runs while the button's alpha is above 0.4, so a button shown
				// faded is left alone.
				if(map_go_with_ghost_ren.material.color.a > 0.4f)
				{
					float t = Mathf.PingPong((Time.realtimeSinceStartup - Main.start_realtime) * 1.5f, 1f);
					if(button_hover_ren == map_go_with_ghost_ren)
					{
						map_go_with_ghost_ren.material.color = Color.Lerp(hover_color_transp, Color.grey * hover_color_transp, t);
					} 
					else
					{
						map_go_with_ghost_ren.material.color = Color.Lerp(Color.white, Color.grey, t);
					}
				}
			}
		}
		else if(WindowGUI.current == w_complete)
		{
			if(rating_surv_loading.gameObject.activeSelf)
			{
				rating_surv_loading.gameObject.SetActive(false);
			}
			
			// The coin reward on the complete window is only updated on these two platforms.
			if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE)
			{
				CoinsRewardUpdate();
			}
		}else if(WindowGUI.current == w_donate){
			DonateCoinsTimer();
		}

		
		if(is_garage) {
			// The donate button's scale swings between 0.75 and 0.85 and back over two seconds of
			// real time.
			float t2 = Mathf.Lerp(0.75f, 0.85f, Mathf.PingPong(Time.realtimeSinceStartup, 1f));
			donate_button_trans.localScale = new Vector3(t2, t2, 1);
		}
		
		if(IsGamepadAvailable() && current_button != null) {
			// On the map with one level click the selection pulse is skipped. The renderer is
			// looked up once and cached until DisableCurrentButton clears it.
			if(Main.current_level_clicks != 1 || WindowGUI.current != w_map) {
				if(current_button_ren == null) {
					current_button_ren = current_button.GetComponent<Renderer>();
				}
				if(current_button_ren != null) {
					current_button_ren.material.color = Color.Lerp(joystick_color_2, joystick_color_1, Mathf.PingPong((Time.realtimeSinceStartup - joystick_start_realtime) * 2f, 1f));
				}
			}
		}

		// Everything below handles touch taps, so blocked input only stops taps and not the
		// animations above.
		if(Main.isBlockInputThenLoadingLevel || block_screen_bg.activeSelf) {
			return;
		}
		// Taps are only read in the garage after butt_go_last_time_clicked has passed, or while
		// one of these windows is open (help only outside the auto tutorial).
		if((is_garage && Time.time > butt_go_last_time_clicked)
		|| w_complete.gameObject.activeSelf
		|| w_pause.gameObject.activeSelf
		|| w_intro_1.gameObject.activeSelf
		|| w_intro_2.gameObject.activeSelf
		|| (w_help.gameObject.activeSelf && !is_now_auto_tutorial)
		|| w_save_fuel.gameObject.activeSelf
		|| w_revive.gameObject.activeSelf) {
			if(Main.isTouch && isNullClick && Input.touchCount > 0){
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Moved) { // Если двигал палец - не нажато
					// A zero began_tap_pos means no tap is recorded. Dragging more than 25 pixels
					// from the start drops the pending tap.
					if(last_collider != null && began_tap_pos != Vector2.zero && Vector2.Distance(began_tap_pos, touch.position) > 25f) {
						last_collider = null;
						began_tap_pos = Vector2.zero;
					}
				} else if(isNullClick && Physics.Raycast(cam_menu.ScreenPointToRay(touch.position), out hit, 40f, raycastLayers)) {
					if(touch.phase == TouchPhase.Began) {
						last_collider = hit.collider;
						began_tap_pos = touch.position;
					}
					else if(touch.phase == TouchPhase.Ended && last_collider == hit.collider) {
						last_collider = null;
						
						PreClick(hit.collider.gameObject, true);
					}
				}
			} 
		}
	}
	
	/// <summary>
	/// Reads the coin count from the complete label, which must hold a plain integer for int.Parse,
	/// and shows five times it; for example "12" shows "60".
	/// </summary>
	void FiveRewardTime() {
		if(w_complete.gameObject.activeSelf && Main.current_level.id >= 1 && isShowFive) {
			TextMesh complete_coins_text = complete_coins_label as TextMesh;
			
			int count_coins = int.Parse(complete_coins_text.text);
			coins_rewarded_label02.text = (count_coins*5)+"";

			// The 5x reward offer stays open for 8 seconds from fiveTime. After that its block is
			// hidden, the main block goes back to full scale and the offer ends.
			int time_diff = (int)(Time.time - fiveTime);
			// The cast truncates. With fiveTime 10 and Time.time 13.7 the difference is 3 and the
			// label shows 5. At 18.9 it shows 0, and at 19.0 the block hides.
			if(time_diff <= 8) {
				coins_Time_label02.text = (8 - time_diff).ToString();
			}else {
				FiveRewardBlock.SetActive (false);
				isShowFive = false;
				complete_main_block.transform.localScale = Vector3.one;
			}
		}
	}
	
	public static bool IsGamepadAvailable() {
		return Main.isJoystick;
	}
	
	void PreClick(GameObject click_go, bool is_sound) {
		// Objects on layer 21 never click; JoystickLoadBoxColliders leaves them out of
		// window_buttons too. The original color is stored in color_last and last_gui before the
		// tint.
		if(click_go.layer != 21) {
			if(click_go.GetComponent<Renderer>() as Renderer && click_go.GetComponent<Renderer>().material.HasProperty("_Color")) {
				last_gui = click_go.GetComponent<Renderer>();
				color_last = last_gui.material.color;
				last_gui.material.color = color_light;
			}
			if(is_sound && click_go != Screenshoter.I.take_photo_butt) { // If click to Take a photo, disable this sound
				SoundScript.PlaySound(SoundScript.Button);
			}
			// The name is passed separately from the object to the coroutine.
			StartCoroutine(ClickButton(click_go, click_go.name));
		}
	}
	
	/// <summary>
	/// Puts back the stored hover color unless button_hover_ignore is set, and forgets the hovered
	/// renderer either way.
	/// </summary>
	void CheckDisableButtonHovers() {
		if(button_hover_ren != null) {
			if(!button_hover_ignore) {
				button_hover_ren.material.color = button_hover_color;
			}
			button_hover_ren = null;
		}
	}

	void SetDefaultButton(GameObject default_button) {
		if(default_button != null && default_button.activeInHierarchy) {
			// On the map the default only applies while no level is selected.
			if(WindowGUI.current != w_map || (WindowGUI.current == w_map && Main.current_level == null)) {
				DisableCurrentButton();
				JoystickSetNextButton(default_button);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds window_buttons from every BoxCollider under the child window if one is open,
	/// otherwise under the current window, inactive ones included, skipping layer 21 and
	/// duplicates. After the per-window extras, current_button is cleared if it is missing from the
	/// list or inactive.
	/// </summary>
	public void JoystickLoadBoxColliders(GameObject default_button) {
		bool finded_curr_button = false;
		SetDefaultButton(default_button);
		
		// In the garage with no child window, the button remembered by JoystickSetNextButton is
		// selected again, replacing the default.
		if(last_button != null && WindowGUI.current == w_garage && WindowGUI.current_child == null) {
			JoystickSetNextButton(last_button);
		}

		GameObject current_window = null;
		if(WindowGUI.current_child != null) {
			current_window = WindowGUI.current_child.gameObject;
		} else if(WindowGUI.current != null){
			current_window = WindowGUI.current.gameObject;
		}
		if(current_window != null) {
			BoxCollider[] cols = current_window.GetComponentsInChildren<BoxCollider>(true);
			window_buttons.Clear();
			for(int i = 0; i < cols.Length; i++) { // Loop "BoxCollider" in window
				GameObject go = cols[i].gameObject;
				if(go.layer != 21 && !window_buttons.Contains(go)) {
					window_buttons.Add(go);
				}
			}
			
			// During the garage tutorial, buy buttons of non-decal items still at level 0 that the
			// player can afford are added. The first one found becomes the selection.
			if(WindowGUI.current_child == w_garage_tutorial) {
				int count_priority_items = 0;
				foreach(ShopItem shop_item in shop_items) {
					if(!shop_item.is_decal) {
						int lvl = shop_item.CurrentLvl();
						if(lvl == 0 && GetCoins() >= shop_item.PriceFinal(lvl) && !window_buttons.Contains(shop_item.buy_button)) {
							if(count_priority_items == 0) {
								JoystickSetNextButton(shop_item.buy_button);
							}
							window_buttons.Add(shop_item.buy_button);
							count_priority_items++;
						}
					}
				}
			} else if(WindowGUI.current == w_garage && (WindowGUI.current_child == null || (Main.isFPS && WindowGUI.current_child == w_donate))) {
				// On the main garage screen the donate button is added to the list directly.
				if(!window_buttons.Contains(donate_button)) {
					window_buttons.Add(donate_button);
				}
			} else if(WindowGUI.current == w_about) {
				for(int i=0; i<window_buttons.Count; i++) {
					if(window_buttons[i].name == "about_main_logo") {
						window_buttons.Remove(window_buttons[i]);
					}
				}
			}
		}


			// If SELECTED active button
		foreach(GameObject go in window_buttons) {
			if(go == current_button && go.activeInHierarchy) {
				finded_curr_button = true;
			}
		}
		if(!finded_curr_button) {
			DisableCurrentButton();
		}
	}
	
	/// <summary>
	/// The vertical threshold is 60% of the horizontal one; with min_value 0.5, y must pass 0.3.
	/// The accumulated delta is only reset after it crosses a threshold.
	/// </summary>
	void PreJoystickUse(float min_value) {
		float min_value_y = min_value * 0.6f;

		if(Mathf.Abs(touchpad_delta_final.x) > min_value || Mathf.Abs(touchpad_delta_final.y) > min_value_y) {
			// On the map with one level click, level points are stepped in order instead of
			// searched spatially. Up wins over down, and both win over left and right.
			if(WindowGUI.current == w_map && Main.current_level_clicks == 1) {
				if(touchpad_delta_final.y > min_value_y) {
					if(current_button != levels_JOYSTICK[0].point_ren.gameObject) {
						JoystickSetNextButton(levels_JOYSTICK[0].point_ren.gameObject);
					}
				} else if(touchpad_delta_final.y < -min_value_y) {
					int last_active_index = 0;
					// This stops at the first inactive level, so last_active_index is the last level in
					// the unbroken active run from index 0.
					for(int i=0; i<levels_JOYSTICK.Length && levels_JOYSTICK[i].gameObject.activeInHierarchy; i++) {
						last_active_index = i;
					}
					if(levels_JOYSTICK[last_active_index].gameObject.activeInHierarchy && current_button != levels_JOYSTICK[last_active_index].point_ren.gameObject) {
						JoystickSetNextButton(levels_JOYSTICK[last_active_index].point_ren.gameObject);
					}
				} else if(touchpad_delta_final.x > min_value) {
					// Right and left step from Main.current_level to its neighbor only if that
					// neighbor is active.
					for(int i=0; i<levels_JOYSTICK.Length; i++) {
						if(Main.current_level == levels_JOYSTICK[i] && i < levels_JOYSTICK.Length-1 && levels_JOYSTICK[i+1].gameObject.activeInHierarchy) {
							JoystickSetNextButton(levels_JOYSTICK[i+1].point_ren.gameObject);
							break;
						}
					}
				} else if(touchpad_delta_final.x < -min_value) {
					for(int i=0; i<levels_JOYSTICK.Length; i++) {
						if(Main.current_level == levels_JOYSTICK[i] && i > 0 && levels_JOYSTICK[i-1].gameObject.activeInHierarchy) {
							JoystickSetNextButton(levels_JOYSTICK[i-1].point_ren.gameObject);
							break;
						}
					}
				}
			} else {
				JoystickUse(touchpad_delta_final.normalized);
			}

			touchpad_delta_final = Vector2.zero;
		}
	}
	
	/// <summary>
	/// Scores each candidate by dot / squared distance, which equals the cosine of the angle
	/// divided by the distance. A button 2 units straight ahead scores 0.5, the same as one 1 unit
	/// away at 60 degrees. Candidates at 90 degrees or more are skipped. With no candidate, best_go
	/// stays null, the selection is unchanged, and is_but_alredy_selected is still set.
	/// </summary>
	void JoystickUse(Vector3 dir) {
		GameObject best_go = null;

		// With nothing selected, distances are measured from the background's position.
		Vector3 current_pos = current_button != null ? current_button.transform.position : w_background.transform.position;
		
		float maxDot = Mathf.NegativeInfinity;
		
		foreach (GameObject go in window_buttons) {
			if(go == null) continue;
			if(go == current_button) continue;
			
			if(!go.activeInHierarchy) continue;
			Collider collider = go.GetComponent<Collider>();
			if(collider == null || !collider.enabled) continue;
			
			// On the map after two clicks the first level point is not a target.
			if(WindowGUI.current == w_map && Main.current_level_clicks == 2 && go.name == "lvl_1") continue;
			
			Vector3 next_pos = go.transform.position;
			// Если коллайдер - берём ближайшую к объекту точку, т.к. могут быть различия из-за анимирования масштаба во времени
			Collider col = go.GetComponent<Collider>() as Collider;
			if(col != null) {
				// The nearest point of the bounds is used instead of the center.
				next_pos = col.bounds.ClosestPoint(current_pos);
			}
			Vector3 dir_next = next_pos - current_pos;
			
			float dot = Vector3.Dot(dir, dir_next);
			if(dot <= 0) {
				continue;
			}
			
			float vert_align = dot / dir_next.sqrMagnitude;
			if(vert_align > maxDot) {
				maxDot = vert_align;
				best_go = go;
			}
		}
		
		JoystickSetNextButton(best_go);
		is_but_alredy_selected = true;
	}
	
	/// <summary>
	/// Stores the new button's color as joystick_color_1, so DisableCurrentButton can restore it
	/// and the Update pulse can blend from it. The alpha is copied into joystick_color_2 so the
	/// pulse keeps the button's transparency. A null argument changes nothing.
	/// </summary>
	public void JoystickSetNextButton(GameObject next_button) {
		if(next_button != null) {
			DisableCurrentButton();
			
			Renderer next_button_ren = next_button.GetComponent<Renderer>() as Renderer;
			if(next_button_ren != null) {
				joystick_color_1 = next_button_ren.material.color;
				joystick_color_1.a = joystick_color_2.a = next_button_ren.material.color.a;
			}

			// Outside the garage the pulse restarts and no button is remembered. In the garage a
			// listed button is remembered for JoystickLoadBoxColliders.
			if(WindowGUI.current != w_garage) {
				joystick_start_realtime = Time.realtimeSinceStartup;
				last_button = null;
			} else {
				if(window_buttons.Contains(next_button)) {
					last_button = next_button;
				}
			}
			current_button = next_button;
			
			// Для режима карты с джойстиком - первый уровень сразу одобряем при выборе
			if(current_button.name == "lvl_1") {
				Collider buildBoxCollider = current_button.GetComponent<Collider>() as Collider;
				if(current_button.activeInHierarchy && buildBoxCollider != null && buildBoxCollider.enabled) {
					PreClick(current_button, false);
				}
			}
		}
	}
	
	/// <summary>
	/// The color is only restored if Update had cached the renderer.
	/// </summary>
	public void DisableCurrentButton() {
		if(current_button != null) {
			if(current_button_ren != null) {
				current_button_ren.material.color = joystick_color_1;
				current_button_ren = null;
			}
			
			current_button = null;
		}
	}
	
	/// <summary>
	/// Destroys the current car, ghost and projector, picks the car id, then spawns it. Id 9 is
	/// forced on the level with id 0, or when levels[0] has no points and is_all_avaiable is false.
	/// Otherwise id 9 becomes 0, and any other id is stored through Car.SetLastCarID.
	/// </summary>
	public void RespawnCar() {
		Destroy(Main.instance_car);
		Destroy(Main.instance_ghost_car);
		if(Main.instance_projector != null) {
			Destroy(Main.instance_projector.gameObject);
		}
		if((Main.current_level != null && Main.current_level.id == 0) || (levels[0].GetCurrentPoints() == 0 && !is_all_avaiable)) {
			Main.current_car_id = 9;
		} else {
			if(Main.current_car_id == 9) {
				Main.current_car_id = 0;
			} else {
				Car.SetLastCarID(Main.current_car_id);
			}
		}
		
		Main.instance_car = Instantiate(Car.Current.prefab);
		if(!is_garage && CarController.is_play_with_ghost) {
			// The ghost is a copy of the car placed 10 units back along the world z axis.
			Main.instance_ghost_car = Instantiate(Main.instance_car, Main.instance_car.transform.position - Vector3.forward * 10f, Main.instance_car.transform.rotation);
		}
		
		car_label.text = Car.Current.name;
	}

	void CarNext() {
		if(WindowGUI.current == w_garage && WindowGUI.current_child == null) {
			int count_visible_ships = Main.I.cars.Length;
			// The highest id reached is cars.Length - 2. With 10 cars, stepping stops at 8, and
			// Shift jumps straight to 8.
			if(Main.current_car_id < count_visible_ships-1 - 1) {
				if(Input.GetKey(KeyCode.LeftShift)) {
					Main.current_car_id = Main.I.cars.Length-1 - 1;
				} else {
					Main.current_car_id++;
				}
				RefreshGarage();
			}
		}
	}
	
	void CarPrev() {
		if(WindowGUI.current != w_garage || (WindowGUI.current == w_garage && WindowGUI.current_child != null) ) {
			return;
		}
		// Only works in the garage with no child window, and stops at id 0.
		if(Main.current_car_id > 0) {
			Main.current_car_id--;
			RefreshGarage();
		}
	}
	
	public void CheckStarterPackBlock() {
		if(WindowGUI.current == w_garage) {
			// All starter-pack objects are hidden first, so at most one button shows for the
			// current car.
			starter_pack_block.SetActive(false);
			starter_pack_button.SetActive(false);
			starter_pack_button2.SetActive(false);
			starter_pack_button3.SetActive(false);
			
			// Each car id shows its own starter-pack button. Id 0 checks key d6, id 2 checks d7,
			// and id 6 checks d11.
			if(Main.current_car_id == 0) {
				// For car 0 the offer needs at least three plays counted under "play_level_1".
				int times_play_level_1 = PlayerPrefs.GetInt("play_level_1", 0);
				if(times_play_level_1 >= 3 && !Main.HAS_KeyPlayersPrefs("d6")) {
					starter_pack_block.SetActive(true);
					starter_pack_button.SetActive(true);
				}
			} else if(Main.current_car_id == 2) {
				bool all_lvls_points = false;
				foreach(Level level in levels) {
					// The flag becomes true when the level whose id equals the car id, 2, has
					// points above zero.
					if(level.id == (Main.current_car_id) && level.GetCurrentPoints() > 0) {
						all_lvls_points = true;
					}
				}
				if(all_lvls_points && !Main.HAS_KeyPlayersPrefs("d7")) {
					starter_pack_block.SetActive(true);
					starter_pack_button2.SetActive(true);
				}
			} else if(Main.current_car_id == (6)) {
				if(!Main.HAS_KeyPlayersPrefs("d11")) {
					starter_pack_block.SetActive(true);
					starter_pack_button3.SetActive(true);
				}
			}
		}
	}
}
