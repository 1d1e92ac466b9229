/*
 * Runs the menu component's lifecycle. Start stamps first-run dates, loads saved settings through
 * Main's secure prefs, adapts the UI to BridgePHP.sn, and starts a coroutine that shows logos and
 * then loads the garage scene. SceneLoaded handles each later scene load: build index 2 is the
 * garage, where it chooses which windows, promos, rate prompts or ads to show, and any other
 * non-zero index starts gameplay. Pause and ResumePause share Time.timeScale, the volume saved in
 * last_volume, is_paused and is_tutorial_paused. Escape routes the back key through them and
 * through GoToBackWindow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class Menu : MonoBehaviour
{
	void Start()
	{
		int _year = System.DateTime.Now.Date.Year;
		int _month = System.DateTime.Now.Date.Month;
		int _day = System.DateTime.Now.Date.Day;

		// Each date group is written only when its year key is missing, so the first run stamps
		// today's date and later runs keep the stored one. The three groups are independent of
		// each other.
		if (!PlayerPrefs.HasKey("year_upgradeItem_tordero"))
		{
			PlayerPrefs.SetInt("year_upgradeItem_tordero", _year);
			PlayerPrefs.SetInt("month_upgradeItem_tordero", _month);
			PlayerPrefs.SetInt("day_upgradeItem_tordero", _day);
		}

		if (!PlayerPrefs.HasKey("watchGargeVideo_year_tordero"))
		{
			PlayerPrefs.SetInt("watchGargeVideo_year_tordero", _year);
			PlayerPrefs.SetInt("watchGargeVideo_month_tordero", _month);
			PlayerPrefs.SetInt("watchGargeVideo_day_tordero", _day);
		}

		if (!PlayerPrefs.HasKey("watchShopVideo_year_tordero"))
		{
			PlayerPrefs.SetInt("watchShopVideo_year_tordero", _year);
			PlayerPrefs.SetInt("watchShopVideo_month_tordero", _month);
			PlayerPrefs.SetInt("watchShopVideo_day_tordero", _day);
		}

		// Escape does nothing unless isNullClick is true.
		isNullClick = true;
		Main.isTouch = true;
		Main.isJoystick = false;

		// Passing false loads the saved sound state without toggling it, and still syncs both
		// sound cross icons.
		ChangeSound(false);

		// Init, which loads the garage, runs only after show_logos_time seconds, so everything
		// below finishes before any scene change.
		StartCoroutine(ShowCompanyLogos());

		// This default quality is used only when no "GFX" pref is stored: HIGH normally, ULTRA in
		// the editor.
		GFX _gfx = GFX.HIGH;

		if (Application.isEditor) {
			_gfx = GFX.ULTRA;
		}

		int _GraphicsQuality = Main.GET_SecurePlayersPrefs("GFX", (int)_gfx);

		// On PC_STEAM the saved pref is ignored and the current QualitySettings level is used
		// instead; any level above 2 falls back to the default from above.
		if (BridgePHP.sn == SN_PLATFORM.PC_STEAM) {
			_GraphicsQuality = QualitySettings.GetQualityLevel();
			if (_GraphicsQuality > 2) {
				_GraphicsQuality = (int)_gfx;
			}
		}

		// Values above 2 leave Main.GraphicsQuality unchanged.
		if (_GraphicsQuality <= 2) {
			Main.GraphicsQuality = (GFX)_GraphicsQuality;
		}

		SetGraphicsSettings(false);

		// Notifications default to 1 only on GOOGLE_PLAY and AMAZON and are forced to 0 elsewhere.
		// SceneLoaded shows the notifications prompt when this value is -1.
		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON) {
			MyNotifications.is_active = Main.GET_SecurePlayersPrefs("is_notifications", 1);
		} else {
			MyNotifications.is_active = 0;
		}

		if (BridgePHP.sn != SN_PLATFORM.GOOGLE_PLAY) {
			replay_tab_friends.SetActive(false);
		}

		if (SystemInfo.supportsVibration) {
			// The pref is inverted: a stored 0 means enabled, so a fresh install with the default
			// 0 has vibration on.
			TouchSense.is_vibro_enabled =  Main.GET_SecurePlayersPrefs("is_vibro_enabled", 0) == 0;
		} else {
			TouchSense.is_vibro_enabled = false;
		}

		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.AMAZON) {
			CheckForSpecialPacks();
		}

		// The vibration section of the about screen appears only on GOOGLE_PLAY.
		AboutTacticeEffects(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY);

		Main.isTiltWithButtons = Main.GET_SecurePlayersPrefs("isTiltWithButtons", 0) == 1;
		Main.isFPS = Main.GET_SecurePlayersPrefs("isFPS", 0) == 1;
		Main.isLogs = Main.GET_SecurePlayersPrefs("isLogs", 0) == 1;
		if (fps_counter != null) {
			fps_counter.SetActive(Main.isFPS);
		}

		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON) {
			// counter_rate_me feeds the rate-me check in SceneLoaded, which fires when the count
			// is a positive multiple of 10.
			counter_rate_me = Main.GET_SecurePlayersPrefs("rm", 0);
			RewardsInitOnStart();
		} else if (BridgePHP.sn == SN_PLATFORM.TIZEN) {
			counter_rate_me = Main.GET_SecurePlayersPrefs("rm", 0);
		}

		is_cheat_used = Main.GET_SecurePlayersPrefs("cheat", 0) == 1;

		// Records the size the layout was built for. ChangePosers updates these values again
		// whenever it runs.
		last_screen_height = Screen.height;
		last_screen_width = Screen.width;

		ChangeScreenOrthographicSize();

		SetStartScaleForButtons();

		UpdateAchievements();

		UpdateHelpItemsStatus();

		CheckDonateItems();

		arrow_car_prev_ren = arrow_car_prev.GetComponent<Renderer>();
		arrow_car_next_ren = arrow_car_next.GetComponent<Renderer>();
		map_go_with_ghost_ren = map_go_with_ghost.GetComponent<Renderer>();
		car_buy_renderer = car_buy.GetComponent<Renderer>();

		replay_title_textmesh = replay_title.GetComponent<TextMesh>();

		donate_button_trans = donate_button.transform;
		coins_rewarded_button_start_scale = coins_rewarded_button.localScale;
		complete_hp_block_start_local_scale_x = complete_hp_block.localScale.x;

		// White at 30% alpha.
		inactive_color = Color.white;
		inactive_color.a = 0.3f;

		LoadingCircle(false, false);

		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE) {
			if (facebook_controller != null) {
				facebook_controller.gameObject.SetActive(true);
			}
			if (twitter_controller != null) {
				twitter_controller.gameObject.SetActive(true);
			}
		}

		// The ad controller is initialized only on the listed platforms and disabled everywhere
		// else.
		if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE || BridgePHP.sn == SN_PLATFORM.AMAZON
			|| BridgePHP.sn == SN_PLATFORM.WINDOWS || BridgePHP.sn == SN_PLATFORM.TIZEN || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS)
		{
			if (adv_contoller != null) {
				adv_contoller.Init();
			}
		} else {
			if (adv_contoller != null) {
				adv_contoller.enabled = false;
			}
		}

		// On PREMIUM_NO_WWW, WEBGL_PORTALS and PC_STEAM, map_back is always shown and the big
		// achievements block replaces main_info. On other platforms both map buttons are hidden
		// whenever a gamepad is available.
		if (BridgePHP.sn == SN_PLATFORM.PREMIUM_NO_WWW || BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS || BridgePHP.sn == SN_PLATFORM.PC_STEAM) {
			map_back.SetActive(true);
			map_right_bottom.SetActive(false);

			main_info.SetActive(false);
			main_achievements_big.SetActive(true);
		} else {
			main_info.SetActive(true);
			map_back.SetActive(!IsGamepadAvailable());
			map_right_bottom.SetActive(!IsGamepadAvailable());

			main_achievements_big.SetActive(false);
		}

	}

	/// <summary>
	/// When shown, the footer and the end point each move 1.4 units lower (-13.4 instead of -12,
	/// and -16 instead of -14.6) to make room for the vibration row.
	/// </summary>
	private void AboutTacticeEffects(bool is_show)
	{
		about_vibration.SetActive(is_show);

		Vector3 _pos = about_footer.localPosition;
		if (is_show) {
			_pos.y = -13.4f;
		} else {
			_pos.y = -12f;
		}

		about_footer.localPosition = _pos;

		_pos = about_end_point.localPosition;
		if (is_show) {
			_pos.y = -16f;
		} else {
			_pos.y = -14.6f;
		}

		about_end_point.localPosition = _pos;
	}

	void SetStartScaleForButtons()
	{
		// Applies SetScale to each of the six touch buttons.
		butt_accel.SetScale();
		butt_fire.SetScale();
		butt_nitro.SetScale();
		butt_pause.SetScale();
		butt_tilt_left.SetScale();
		butt_tilt_right.SetScale();

		bool _is_show_mobile_buttons = false;

		bool _is_show_pause_button = false;

		if (_is_show_mobile_buttons) {
			if (_is_show_pause_button) {
				butt_pause.trans.gameObject.SetActive(false);
			}
			butt_accel.trans.gameObject.SetActive(false);
			butt_fire.trans.gameObject.SetActive(false);
			butt_nitro.trans.gameObject.SetActive(false);
			butt_tilt_left.trans.gameObject.SetActive(false);
			butt_tilt_right.trans.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The "isSound" pref is inverted: 0 means on and 1 means off. With is_change true it flips
	/// Main.isSound, saves it, and starts the car audio only outside the garage. With false it only
	/// loads. Both paths update the two cross icons.
	/// </summary>
	void ChangeSound(bool is_change)
	{
		if (is_change) {
			Main.isSound = !Main.isSound;

			if (Main.isSound) {
				Main.SET_SecurePlayersPrefs("isSound", 0);
			} else {
				Main.SET_SecurePlayersPrefs("isSound", 1);
			}

			if (CarController.I != null && CarController.I.myaudio != null) {
				if (Main.isSound) {
					if (!is_garage) {
						CarController.I.myaudio.Play();
					}
				} else {
					CarController.I.myaudio.Stop();
				}
			}
		} else {
			//load
			int _value;
			// Example: a stored 0, or a missing key, gives _value 1, which gives Main.isSound
			// true.
			if (Main.GET_SecurePlayersPrefs("isSound", 0) == 0) {
				_value = 1;
			} else {
				_value = 0;
			}
			
			Main.isSound = _value == 0 ? false : true;
		}

		cross_sound.SetActive(!Main.isSound);
		pause_cross_sound.SetActive(!Main.isSound);
	}

	/// <summary>
	/// Uses the same inverted mapping for "isMusic". Being static, it can be called without a Menu
	/// instance.
	/// </summary>
	public static void LoadMusicPrefs()
	{
		int _value;

		if (Main.GET_SecurePlayersPrefs("isMusic", 0) == 0) {
			_value = 1;
		} else {
			_value = 0;
		}

		Main.isMusic = _value == 0 ? false : true;
	}

	/// <summary>
	/// Toggling on starts menu music in the garage, or race music during a race that is not paused;
	/// each starts only if it isn't already playing. Toggling off stops both tracks.
	/// </summary>
	void ChangeMusic(bool is_change = true)
	{
		if (is_change) {
			Main.isMusic = !Main.isMusic;

			if (Main.isMusic) {
				Main.SET_SecurePlayersPrefs("isMusic", 0);
			} else {
				Main.SET_SecurePlayersPrefs("isMusic", 1);
			}

			if (Main.isMusic) {
				if (is_garage && !SoundScript.MenuMusic.isPlaying) {
					SoundScript.PlayMusic(SoundScript.MenuMusic, true);
				} else if (!is_garage && !is_paused) {
					if (!SoundScript.RaceMusic.isPlaying) {
						SoundScript.PlayMusic(SoundScript.RaceMusic, false);
					}
				}
			} else {
				SoundScript.MenuMusic.Stop();
				SoundScript.RaceMusic.Stop();
			}
		} else {
			LoadMusicPrefs();
		}

		cross_music.SetActive(!Main.isMusic);
		pause_cross_music.SetActive(!Main.isMusic);
	}

	IEnumerator ShowCompanyLogos()
	{
		w_logos.Show(false);
		// The logo window stays up for show_logos_time seconds before the garage load begins.
		yield return new WaitForSeconds(show_logos_time);
		Init();
	}

	void Init()
	{
		Main.LoadLevel("garage", false);
	}

	/// <summary>
	/// Has the signature of a SceneManager.sceneLoaded handler. Build index 0 is skipped entirely.
	/// </summary>
	void SceneLoaded(Scene scene, LoadSceneMode m)
	{
		Main.isBlockInputThenLoadingLevel = false;

		if (scene.buildIndex != 0) {//not first level

			is_garage = scene.buildIndex == 2;

			// The logged number is the build index plus one.
			Main.DebugLog("SceneLoaded: " + (scene.buildIndex + 1) + " (" + scene.name + "), is_garage: " + is_garage);

			is_tutorial_paused = false;

			bool is_show_adv = false;

			// If a pause carried over from the previous scene, this restores timeScale and volume
			// without any window navigation.
			ResumePause(false);

			if (scene.buildIndex == 2) {//garage
				bool _is_play_music = true;

				if (Fuel.I != null) {
					if (!Fuel.I.enabled) {
						Fuel.I.enabled = true;
					}
				}

				// This is the return from a race: not the first garage load, and the main menu is
				// hidden. The map opens after map play, multiplayer or level id 0; otherwise the
				// garage window opens.
				if (!is_first_load_garage && !w_main_menu.gameObject.activeSelf) {

					if (is_load_map || CarController.is_multiplayer || (Main.current_level != null && Main.current_level.id == 0)) {
						// With a gamepad the selected level is kept and its click count reset.
						// With touch, a map return clears the level.
						if (IsGamepadAvailable()) {
							Main.current_level_clicks = 0;
						} else {
							if (is_load_map) {
								Main.current_level = null;
							}
						}

						if (CarController.is_multiplayer) {
							Main.current_level = null;
							w_main_menu.Show(false);
						} else {
							w_map.Show(false);
						}

						RefreshGarage();
					} else {
						w_garage.Show(false);
					}

					CarController.is_multiplayer = false;
					// Both flags end up false, because the ghost flag copies is_multiplayer after
					// it is reset.
					CarController.is_play_with_ghost = CarController.is_multiplayer;

					w_gameplay.Hide();
					w_complete.Hide();

					if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE
						|| BridgePHP.sn == SN_PLATFORM.AMAZON || BridgePHP.sn == SN_PLATFORM.WINDOWS || BridgePHP.sn == SN_PLATFORM.TIZEN 
						|| BridgePHP.sn == SN_PLATFORM.WEBGL_PORTALS)
					{
						var is_promo_pack5_show = false;

						// The promo chain runs only on GOOGLE_PLAY, with an ad controller and no
						// pack popup pending. The order is promo 1 when out of fuel, then the
						// donate-attempt counter (promo 2), then promo 3, then promo 4. Each later
						// step runs only if no earlier promo appeared, so is_promo_pack5_show
						// means any promo was shown.
						if (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY && adv_contoller != null) {
							if (!is_starter_pack_show_popup && !is_special_pack_2_show_popup && !is_halloween_pack_show_popup) {
								if (is_adv_show_interstitial) {
									if (Fuel.I != null && !Fuel.is_unlimit && Fuel.GetGlobalFuel() <= 0) {
										is_promo_pack5_show = adv_contoller.ShowPromo(1, false);
									}
								}

								if (!is_adv_show_interstitial && !is_promo_pack5_show) {
									if (Main.HAS_KeyPlayersPrefs("first_donate_and_attempts")) {
										// Example: a stored 1 becomes 2, which is saved and
										// logged. On the next return, 3 tries promo 2 and is saved
										// only if the promo shows, so a failed attempt retries.
										// Once 3 is stored, the next value is 4 and nothing
										// happens.
										int attempts = Main.GET_SecurePlayersPrefs("first_donate_and_attempts", 0) + 1;

										if (attempts <= 3) {
											if (attempts == 3) {
												var is_shown = adv_contoller.ShowPromo(2, false);
												is_promo_pack5_show = is_shown;
												if (is_shown) {
													Main.SET_SecurePlayersPrefs("first_donate_and_attempts", attempts);
												}
											} else {
												Main.SET_SecurePlayersPrefs("first_donate_and_attempts", attempts);
												Main.DebugLog("Increment first_donate_and_attempts: " + attempts);
											}
										}
									}
								}

								if (is_adv_show_interstitial && !is_promo_pack5_show) {
									if (is_promo_pack3_show) {
										if (adv_contoller.ShowPromo(3, false)) {
											is_promo_pack3_show = false;
											is_promo_pack5_show = true;
										}
									}
								}

								if (is_promo_pack4_show && !is_promo_pack5_show) {
									if (adv_contoller.ShowPromo(4, false)) {
										is_promo_pack4_show = false;
										is_promo_pack5_show = true;
									}
								}
							}
						}

						// When a promo was shown, rate-me and ads are skipped, and the decals view
						// is switched with false instead of the true passed at the end.
						if (is_promo_pack5_show) {
							is_show_adv = true;
							SwitchUpgradesOrDecals(true, false);
						} else {
							if (!is_already_show_rate_me) {
								if (counter_rate_me > 0) {
									// Rate-me appears at most once per session, when the count is
									// 10, 20 and so on; 0 is excluded by the check above.
									if ((counter_rate_me % 10) == 0) {
										is_already_show_rate_me = true;
										w_rate_me.Show(false);
									}
								}
							}

							if (adv_contoller != null) {
								// Ads are held back while the garage tutorial is still pending.
								if (!IsNeedShowGarageTutorial()) {
									adv_contoller.ShowAdv();
								}
							}
						}

						// At most one pack popup is shown per load, in this priority order.
						// Purchasing is initialized first, and the flag is cleared so the popup
						// appears only once.
						if (is_starter_pack_show_popup) {
							Purchaser.I.InitializePurchasing();
							w_starter_pack.Show(false);
							is_starter_pack_show_popup = false;
						} else if (is_special_pack_2_show_popup) {
							Purchaser.I.InitializePurchasing();
							w_special_pack_2.Show(false);
							is_special_pack_2_show_popup = false;
						} else if (is_halloween_pack_show_popup) {
							Purchaser.I.InitializePurchasing();
							w_halloween_pack.Show(false);
							is_halloween_pack_show_popup = false;
						}
					}
				} else {
					// This else branch is also reached on later loads when the main menu is
					// already active; in that case only the car respawn applies. On the first load
					// it picks one opening window: GDPR, then the notifications prompt, then the
					// login loader for WEBGL_VK or WEBGL_KONG without a session, then the
					// 1000-coin bonus on IFREE, then the main menu.
					if (is_first_load_garage) {
						if (Main.GraphicsQuality < GFX.ULTRA) {
							cam_menu.clearFlags = CameraClearFlags.Nothing;
						}

						ChangeMusic(false);

						if (Main.isShowGDPR) {
							w_gdpr.Show(false);
						} else if (MyNotifications.is_active == -1) {
							// Music is held back while the notifications prompt or the login
							// loader is up.
							_is_play_music = false;
							w_notifications.Show(false);
						} else if ((BridgePHP.sn == SN_PLATFORM.WEBGL_VK || BridgePHP.sn == SN_PLATFORM.WEBGL_KONG)
							&& (string.IsNullOrEmpty(BridgePHP.sid) || string.IsNullOrEmpty(BridgePHP.auth_key))) {
							_is_play_music = false;
							w_loader_login.Show(false);
						} else if (BridgePHP.sn == SN_PLATFORM.IFREE && !Main.HAS_KeyPlayersPrefs("co") && GetCoins() == 0) {
							// Saving "co" makes the bonus a one-time grant, because the check
							// above requires that key to be absent.
							Main.SET_SecurePlayersPrefs("co", 1000);
							w_bonus_1000.Show(false);
							Main.DebugLog("Bonus - 1000 Coins.");
						} else {
							w_main_menu.Show(false);
						}
					}
					is_first_load_garage = false;

					RespawnCar();
				}

				// Menu music starts here only in the garage, when music is enabled and no prompt
				// suppressed it.
				if (_is_play_music) {
					if (Main.isMusic) {
						if (is_garage && !SoundScript.MenuMusic.isPlaying) {
							SoundScript.PlayMusic(SoundScript.MenuMusic, true);
						}
					}
				}

				if (!is_show_adv) {
					SwitchUpgradesOrDecals(true, true);
				}
			} else {

				// Any other non-zero scene is a race: the car respawns and the gameplay UI
				// replaces the garage.
				Main.I.CheckDeadMoroz();

				RespawnCar();

				w_garage.Hide();
				w_gameplay.Show(false);
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	void OnApplicationFocus(bool focusStatus)
	{
	}

	/// <summary>
	/// Pauses with the pause window only during a running race, and never over the save-fuel window
	/// or after game over.
	/// </summary>
	void OnPause()
	{
		if (!is_garage && !is_paused && !CarController.is_gameover) {
			if (!w_save_fuel.gameObject.activeSelf) {
				if (Time.timeScale > 0) {
					Pause(true);
				}
			}
		}
	}

	/// <summary>
	/// A child window takes precedence over the current window. Its back_window is preferred, then
	/// WindowGUI.last_window. Returns false when neither exists, so callers can fall back to the
	/// exit prompt.
	/// </summary>
	public bool GoToBackWindow()
	{
		var _cur = WindowGUI.current;

		if (WindowGUI.current_child != null) {
			_cur = WindowGUI.current_child;
		}

		if (_cur != null) {
			if (_cur.back_window != null || WindowGUI.last_window != null) {
				if (_cur.back_window != null) {
					_cur.back_window.Show(false);
				} else {
					WindowGUI.last_window.Show(false);
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// While multiplayer screen 2 is showing, the back key is ignored.
	/// </summary>
	public void Escape()
	{
		if (CarController.is_multiplayer) {
			if (WindowGUI.current == w_multiplayer && multiplayer_screen_2.activeSelf) {
				return;
			}
		}

		// In a race, the checks below run in order: pause, resume from the pause window, close
		// save-fuel, cancel revive, hide the screenshot, exit from the complete or intro screens,
		// then plain back navigation.
		if (!Main.isBlockInputThenLoadingLevel && !block_screen_bg.activeSelf && isNullClick) {
			if (!is_garage) {
				if (!is_paused && !CarController.is_gameover && !w_save_fuel.gameObject.activeSelf) {
					Pause(true);
				} else {
					if (is_paused && w_pause.gameObject.activeSelf) {
						ResumePause(true);
					} else {
						if (w_save_fuel.gameObject.activeSelf) {
							ResumePause(false);
							w_gameplay.Show(false);
						} else {
							if (w_revive.gameObject.activeSelf) {
								ReviveCancel();
							} else {
								if (complete_screenshot_block.activeInHierarchy) {
									if (Screenshoter.I != null) {
										Screenshoter.I.HideInComplete();
									}
								} else if (complete_main_block.activeInHierarchy || w_intro_1.gameObject.activeInHierarchy) {
									ExitToGarage();
								} else {
									if (!CarController.is_gameover) {
										GoToBackWindow();
									}
								}
							}
						}
					}
				}
			} else {
				// In the garage, back is ignored until Time.time passes butt_go_last_time_clicked,
				// and also while the saves window is open.
				if (Time.time > butt_go_last_time_clicked) {
					if (!w_saves.gameObject.activeSelf) {
						if (WindowGUI.current == w_map && Main.current_level != null && WindowGUI.current_child != w_unlock_full_game) {
							// On the map with a level selected, touch closes the map panel at
							// once, but a gamepad needs at least two clicks first. Otherwise it
							// goes back, and shows the exit prompt from the main menu.
							if (!IsGamepadAvailable() || (IsGamepadAvailable() && Main.current_level_clicks >= 2)) {
								HideMapPanel(true);
							} else {
								if (!GoToBackWindow()) {
									if (w_main_menu.gameObject.activeSelf) {
										w_exit.Show(false);
									}
								}
							}
						} else {
							if (!GoToBackWindow()) {
								if (w_main_menu.gameObject.activeSelf) {
									w_exit.Show(false);
								}
							}
						}
					}
				}
			}
		}
	}

	public void ShowSaveFuelWindow(int fuel_used_perc)
	{
		// Stops time without the pause window, so is_paused stays false while save-fuel is open.
		Pause(false);
		w_save_fuel.Show(false);
		Main.AnalyticsShowSaveFuelWindow(fuel_used_perc);
	}

	/// <summary>
	/// Does nothing after game over. A tutorial pause keeps the volume and race music running and
	/// pauses only the nitro sounds. last_volume is saved before muting so ResumePause can restore
	/// it.
	/// </summary>
	void Pause(bool show_window_pause, bool is_tutorial = false)
	{
		if (!CarController.is_gameover) {
			if (!Application.isEditor) {
				if (!TouchSense.is_vibro_init_failed && TouchSense.is_vibro_enabled) {
					TouchSense.instance.stopPlayingBuiltinEffect();
				}
			}

			if (is_tutorial) {
				SoundScript.Nitro1.Pause();
				SoundScript.Nitro2.Pause();
			}

			if (Main.isSound && CarController.I != null && CarController.I.myaudio.isPlaying) {
				CarController.I.myaudio.Pause();
			}

			last_volume = AudioListener.volume;

			if (!is_tutorial) {
				AudioListener.volume = 0f;
			}

			Time.timeScale = 0f;

			if (!is_tutorial && Main.isMusic && !is_garage) {
				if (SoundScript.RaceMusic.isPlaying) {
					SoundScript.RaceMusic.Pause();
				}
			}

			// If the auto tutorial index is inside help_items and help is on screen, the pause is
			// marked as a tutorial pause and the gameplay UI is hidden, so ResumePause can reopen
			// the help.
			if (auto_tutorial_index < help_items.Length && auto_tutorial_index >= 0) {
				if (w_gameplay.gameObject.activeSelf && w_help.gameObject.activeSelf) {
					is_tutorial_paused = true;
					w_gameplay.Hide();
				} else {
					is_tutorial_paused = false;
				}
			} else {
				is_tutorial_paused = false;
			}

			if (CarController.I != null) {
				CarController.I.ClearHints();
			}

			// Only a pause with a window sets is_paused and shows the pause screen.
			if (show_window_pause) {
				is_paused = true;
				w_pause.Show(false);
				adv_contoller.AdMobShow();
			}
		}
	}

	public void ResumePause(bool is_go_back_screen)
	{
		// Does nothing unless time is actually stopped, so calling it while running is harmless.
		if (Time.timeScale < 1) {
			is_paused = false;

			Time.timeScale = 1f;

			AudioListener.volume = last_volume;

			if (Main.isSound && CarController.I != null && !CarController.I.myaudio.isPlaying) {
				CarController.I.myaudio.Play();
			}

			if (Main.isMusic && !is_garage) {
				// Race music resumes only once the race has started.
				if (CarController.is_started) {
					if (!SoundScript.RaceMusic.isPlaying) {
						SoundScript.PlayMusic(SoundScript.RaceMusic, false);
					}
				}
			}

			// With back navigation in a race, a tutorial pause reopens gameplay and the help at
			// auto_tutorial_index; otherwise it hides the banner and goes back a window.
			if (is_go_back_screen && !is_garage) {
				if (is_tutorial_paused) {
					is_tutorial_paused = false;
					is_paused = false;
					w_gameplay.Show(false);
					ShowHelp(auto_tutorial_index, true);
				} else {
					adv_contoller.AdMobHide();
					GoToBackWindow();
				}
			}
		}
	}

	void FullScreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
		if (!Screen.fullScreen) {
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}
	}

	void ChangePosers()
	{
		// Null or destroyed posers are skipped. Afterwards the current screen size is recorded.
		foreach (ScreenPoser i in screen_posers_list) {
			if (i != null && i.gameObject != null) {
				i.updatePosition();
			}
		}

		foreach (ScreenScaler i in screen_scalers_list) {
			i.updateScale();
		}

		last_screen_height = Screen.height;
		last_screen_width = Screen.width;
	}

	/// <summary>
	/// The thresholds are checked in ascending order, so the first match wins. Example: a ratio of
	/// 1.5 passes 1.26 and 1.34 and stops at the 3:2 branch, giving orthographic size 6 and FOV 58.
	/// Anything from 1.8 upward takes the last branch.
	/// </summary>
	void ChangeScreenOrthographicSize()
	{
		Main.UpdateAspectRatio();

		if (Main.aspect_ratio <= 1.26f) { //5:4
			cam_menu.orthographicSize = 6.4f;

			CameraGarage.field_of_view = 63;

			CarController.min_dist = 7f;
			CarController.max_dist = 13f;

			CarController.camera_z_pos = 1f;
		} else if (Main.aspect_ratio <= 1.34f) { //4:3
			cam_menu.orthographicSize = 6.2f;

			CameraGarage.field_of_view = 60;

			CarController.min_dist = 7;
			CarController.max_dist = 12.5f;

			CarController.camera_z_pos = 0.8f;
		} else if (Main.aspect_ratio <= 1.51f) { //3:2

			cam_menu.orthographicSize = 6f;

			CameraGarage.field_of_view = 58;

			CarController.min_dist = 5;
			CarController.max_dist = 11.0f;

			CarController.camera_z_pos = 0.4f;
		} else if (Main.aspect_ratio < 1.61f) { //16:10
			cam_menu.orthographicSize = 5.3f;

			CameraGarage.field_of_view = 59;

			CarController.min_dist = 5;
			CarController.max_dist = 10.5f;

			CarController.camera_z_pos = 0.3f;
		} else if (Main.aspect_ratio < 1.8f) { //16:9
			cam_menu.orthographicSize = 5f;

			CameraGarage.field_of_view = 55;

			CarController.min_dist = 5;
			CarController.max_dist = 10.5f;

			CarController.camera_z_pos = 0f;
		} else {
			cam_menu.orthographicSize = 4.8f;

			CameraGarage.field_of_view = 55;

			CarController.min_dist = 4.5f;
			CarController.max_dist = 10f;

			CarController.camera_z_pos = -0.7f;
		}

		// Posers and the map camera border are recomputed after the camera values change.
		ChangePosers();
		MapController.GetCameraBorder();
	}

	/// <summary>
	/// Returns true only when the current car is available, car id is 0, no non-decal item has been
	/// upgraded, and at least one is affordable at level 0. Finding any upgraded item caches
	/// completion, so later calls return false at once.
	/// </summary>
	public bool IsNeedShowGarageTutorial()
	{
		if (is_garage_tutorial_already_completed) {
			Main.DebugLog("is_garage_tutorial_already_completed");
			return false;
		}

		bool is_null = true;

		bool is_enoughCoins = false;

		if (Car.CurrentAvailable(-1)) {
			if (Main.current_car_id == 0) {
				foreach (ShopItem i in shop_items) {
					if (i.is_decal) {
						continue;
					}

					int lvl = i.CurrentLvl(-1);

					if (lvl > 0) {
						is_null = false;
						is_garage_tutorial_already_completed = true;
						break;
					} else {
						if (GetCoins() >= i.PriceFinal(lvl)) {
							is_enoughCoins = true;
						}
					}
				}
			}
		}

		return is_null && is_enoughCoins;
	}

	public void ShowGarageTutorial()
	{
		// Highlights each non-decal item still at level 0 that the player can afford. Then it
		// switches the view, blocks the background and shows the tutorial window.
		foreach (ShopItem i in shop_items) {
			if (i.is_decal) {
				continue;
			}

			int lvl = i.CurrentLvl(-1);

			if (lvl == 0) {
				if (GetCoins() >= i.PriceFinal(lvl)) {
					i.SetActiveByPosition(true);
				}
			}
		}

		SwitchUpgradesOrDecals(true, true);

		GarageBlockBG(true);
		w_garage_tutorial.Show(true);
	}

	public void GarageBlockBG(bool is_active = true)
	{
		garage_block_bg.SetActive(is_active);
	}
}
