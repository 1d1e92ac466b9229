/*
 * Shows and hides menu windows, keeping the open window, an optional child window and the previous
 * window in static fields that every instance shares. Show hides what is open and sets up shared
 * menu pieces such as the background, user panel, donate and starter pack blocks, cameras and
 * banner ads. It then runs setup for the specific window, such as choosing the car on entering the
 * garage. Windows with isAnimation slide in through WindowSlide.
 */
using UnityEngine;
using System.Collections;

public class WindowGUI : MonoBehaviour {

	public static Camera camera_garage;
	/// <summary>
	/// WindowSlide animates only while this is false and sets it back to false when it finishes.
	/// </summary>
	public static bool is_slide_any_window;
	public static WindowGUI current;
	public static WindowGUI current_child;
	public static WindowGUI last_window;
	public WindowGUI back_window;
	public bool isAnimation;
	public bool isBackground;
	public bool isShowUserPanel;
	public bool isDontSaveLastWindow;
	public GameObject default_button;

	public void Show (bool is_child = false) {

		Main.DebugLog ("Try to show window_gui: " + gameObject.name);

		// Showing the current window again with no child open does nothing; if a child is open,
		// the call goes on and closes it.
		if (current == this && current_child == null) {
            return;
        }
		Debug.Log("###########################" + gameObject.name);

        if (this == Menu.I.w_main_menu)
        {
            Debug.Log("+++++++++++++++++++++++++++++++++");
            Menu.I.StartCoroutine(AdTool.ShowAdAndVideoDelay(AdTool.AdShowType.TableScreenAd01, AdMangager.Instance.selectMissondelaytime));

        }

        if (current_child != null) {
			current_child.Hide();
			current_child = null;
		}

		// A child window opens on top of the current one, so only a non-child show hides the
		// current window.
		if (current != null && !is_child) {
			current.Hide();
		}

		if (Menu.I.w_background.activeSelf && !isBackground) {
			Menu.I.w_background.SetActive(false);
		}

		if (isShowUserPanel) {
			Menu.I.user_panel.SetActive(true);
		} else {
			Menu.I.user_panel.SetActive(false);
		}

		// current still holds the previous window here, so this runs when leaving settings: it
		// hides the name field and sends the nickname change.
		if (current == Menu.I.w_settings) {
			Menu.I.Canvas_InputField.SetActive(false);
			if (BridgePHP.I != null) {
				BridgePHP.I.ChangeNickname ();
			}
		}

		if (isShowUserPanel) {
			
			bool is_donate_show;
			// These platforms never show the donate button or starter pack. Elsewhere donate
			// appears only once the first level has points, and with a gamepad it is never shown
			// on the map.
			if (BridgePHP.sn == SN_PLATFORM.PREMIUM || 
			    BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW || 
			    BridgePHP.sn == SN_PLATFORM.WEBGL_KONG || 
			    BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS || 
			    BridgePHP.sn == SN_PLATFORM.PC_INTEL || 
			    BridgePHP.sn == SN_PLATFORM.PC_GAMETOP || 
			    BridgePHP.sn == SN_PLATFORM.PC_STEAM) {
				is_donate_show = false;
				Menu.I.donate_button.SetActive(is_donate_show);
				Menu.I.starter_pack_block.SetActive(false);
			} else {
				if (Menu.IsGamepadAvailable ()) {
					is_donate_show = (this != Menu.I.w_map && Menu.I.levels [0].GetCurrentPoints () > 0);
					Menu.I.starter_pack_block.SetActive(false);
				} else {
					is_donate_show = (Menu.I.levels [0].GetCurrentPoints () > 0);
					Menu.I.starter_pack_block.SetActive (this == Menu.I.w_garage && (Menu.is_starter_pack || Menu.is_special_pack_2));
				}

				Menu.I.donate_button.SetActive(is_donate_show);

				if (is_donate_show) {
					Menu.I.DonateCoinsRewardCheckButton(true);
				}
			}
			
			Menu.I.grand_total_points_icon.SetActive(this == Menu.I.w_map);
			Menu.I.grand_total_points_label.gameObject.SetActive(this == Menu.I.w_map);

		}

		if (camera_garage == null) {
			camera_garage = Camera.main;
		}
		// On the map the garage camera is off and the menu camera clears only depth. Other windows
		// use the garage camera, and below medium quality the menu camera does not clear at all.
		if (camera_garage != null) {
			if (this == Menu.I.w_map) {
				camera_garage.enabled = false;
				Menu.I.cam_menu.clearFlags = CameraClearFlags.Depth;
			} else {
				camera_garage.enabled = true;
				if (Main.GraphicsQuality < GraphicsQuality.medium) {
					Menu.I.cam_menu.clearFlags = CameraClearFlags.Nothing;
				} else {
					Menu.I.cam_menu.clearFlags = CameraClearFlags.Depth;
				}
			}
		}
		gameObject.SetActive (true);
		// last_window is updated for child shows too; the garage branch compares it with w_map to
		// detect arrival from the map.
		last_window = current;
		if (!is_child) {
			current = this;
		}
		else {
			current_child = this;
		}

		if (isBackground) {
			Menu.I.w_background.SetActive(true);
		}

		if (isAnimation) {
			StartCoroutine(WindowSlide(SlideWindow.Show));
		}
		if (Menu.IsGamepadAvailable ()) {
			Menu.I.JoystickLoadBoxColliders(default_button);
		}

		if (this == Menu.I.w_map) {
			Menu.is_load_map = false;
			if (Main.current_level == null || (Menu.IsGamepadAvailable () && Main.current_level_clicks < 2)) {
				Menu.I.HideMapPanel(false);
			}
			Menu.I.w_rate_me.back_window = this;
			if (Menu.I.w_adv_zd1 != null)
				Menu.I.w_adv_zd1.back_window = this;
			Menu.I.UpdateMap();
			Menu.I.RefreshCoins();
			Menu.I.CheckSaveWindow();
		} else if (this == Menu.I.w_garage) {
			Menu.I.GarageBlockBG(false);
			Menu.I.w_rate_me.back_window = this;
			if (Menu.I.w_adv_zd1 != null)
				Menu.I.w_adv_zd1.back_window = this;

			// Coming from the map picks the car the level needs. For example, an extreme level
			// with id 15 selects car 2 (15 - 13) if cars has at least 3 entries, and a normal
			// level with id 4 selects car 3.
			if (last_window == Menu.I.w_map) {
				if (Main.current_level.is_random_lvl) {
					Main.current_car_id = Main.current_level.GetRandomCar();
				} else if (Main.current_level.is_survive){
					Main.current_car_id = 7;
				} else if (Main.current_level.is_extreme){
					if (Main.I.cars.Length >= Main.current_level.id - 12) {
						Main.current_car_id = Main.current_level.id - 13;
					}
				} else if (Main.current_level.is_halloween){
					if (Main.I.cars.Length >= Main.current_level.id - 20) {
						Main.current_car_id = Main.current_level.id - 21;
					}
				}
				else if(Main.current_level.is_transport){
					
					Main.current_car_id = 2;
				}
				else if (Main.I.cars.Length >= Main.current_level.id && Main.current_level.id > 0) {
                    Main.current_car_id = Main.current_level.id - 1;
				}
			}

			// On the first garage visit after Can_tordero is set, one fail is enough; after that
			// it takes three. Car 2 is offered if it is not available, otherwise car 6 if it is
			// not, and failTime resets only when the car is switched.
			if(!PlayerPrefs.HasKey("FirstFail") && PlayerPrefs.GetInt("Can_tordero",0)==1)
			{
				PlayerPrefs.SetInt("FirstFail", 1);
				if(Menu.I.failTime>=1)
				{
					if(Car.CurrentAvailable(2))
					{
						if (Car.CurrentAvailable(6))
						{
							
						}
						else
						{
							Main.current_car_id = 6;
							Menu.I.failTime = 0;
						}
					}
					else
					{
						
						Main.current_car_id = 2;
						Menu.I.failTime = 0;
					}
				}
			}
			else if(Menu.I.failTime>=3)
			{
				if(Car.CurrentAvailable(2))
				{
					if (Car.CurrentAvailable(6))
					{
						
					}
					else
					{
						Main.current_car_id = 6;
						Menu.I.failTime = 0;
					}
				}
				else
				{
					
					Main.current_car_id = 2;
					Menu.I.failTime = 0;
				}
			}
            
			Menu.I.RefreshGarage();
			Menu.I.CheckSaveWindow();
		} else if (this == Menu.I.w_settings) {
			if (!Menu.IsGamepadAvailable ())
				Menu.I.Canvas_InputField.SetActive(true);
		} else if (this == Menu.I.w_main_menu) {
			// Menu music starts only if CheckSaveWindow returns false, music is on, garage mode is
			// set and the track is not already playing.
			if(!Menu.I.CheckSaveWindow() && Main.isMusic && Menu.is_garage && !SoundScript.MenuMusic.isPlaying){
				SoundScript.PlayMusic(SoundScript.MenuMusic,true);
			}
			
		}

		// Banner ads show only on these windows and are hidden for all the others.
		if (this == Menu.I.w_bad_car || this == Menu.I.w_exit || this == Menu.I.w_fuel_low || this == Menu.I.w_garage_no_money || this == Menu.I.w_item_buy){
			Menu.I.adv_contoller.AdMobShow();
        }else{
			Menu.I.adv_contoller.AdMobHide();
		}
		Menu.I.CheckStarterPackBlock();
	}
	
	public void Hide () {
		gameObject.SetActive (false);
	}
		
	/// <summary>
	/// Over 0.4 real-time seconds, eases the window's y from 12 (or from 0 for other slide types)
	/// to final_pos_y, so it also runs while the game is paused.
	/// </summary>
	public IEnumerator WindowSlide (SlideWindow type) {

		if (!is_slide_any_window){
			Transform trans = transform;
			Vector3 pos = trans.position;
			float final_pos_y = 0;
			// While an interstitial with a tall loaded AdMob banner is showing, the complete and
			// pause windows end higher, by a further 0.1 on screens wider than 2:1.
			if (Menu.is_adv_show_interstitial && MyAdvertising.AdmobIsAdvLoaded && MyAdvertising.AdmobPercentHeight > 12) {
				if (this == Menu.I.w_complete) {
					final_pos_y = 0.35f;
				} else if (this == Menu.I.w_pause) {
					final_pos_y = 0.15f;
				}
				if (Main.aspect_ratio > 2f) {
					final_pos_y += 0.1f;
				}
			}

			if (this == Menu.I.w_donate && Menu.I.donate_coins_rewarded.activeSelf) {
				final_pos_y = 0.25f;
			}

			pos.y = type == SlideWindow.Show ? 12 : 0;

			float initY = pos.y;
			trans.position = pos;
			
			float anim_length = 0.4f;
			
			float pauseEndTime = Time.realtimeSinceStartup + anim_length;
			while (Time.realtimeSinceStartup < pauseEndTime)
			{
				// t rises from 0 to 1 over the animation; for example, 0.1 s in gives t = 0.25.
				float t = 1f - (pauseEndTime-Time.realtimeSinceStartup)/anim_length;
				pos.y = Main.easeOutExpo (initY, final_pos_y, t);
				trans.position = pos;
				
				yield return null;
			}
			pos.y = final_pos_y;
			trans.position = pos;
			is_slide_any_window = false;
		}

	}
	 
}
