/*
 * Drives the garage car screen, the HP bar, paid packs, the coin balance and the timed rewarded-ad
 * bonuses of the menu. RefreshGarage is the hub. It decides whether the selected car is locked,
 * buyable or barred by the current level's mode, sets every garage button to match, then respawns
 * the car and redraws the coins and HP. AddCoins calls RefreshGarage again while the garage is
 * open, so any coin grant redraws the whole screen. Purchases go through DonateStart into a
 * PaymentTool callback, and CheckDonateItems re-reads the owned-pack flags and reapplies their
 * effects. Reward cooldowns are DateTime strings kept in PlayerPrefs, loaded by RewardsInitOnStart
 * and compared with DateTime.Now by the timer methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

public partial class Menu : MonoBehaviour {
	/// <summary>
	/// Rebuilds the whole garage state for Main.current_car_id. Call it after changing the selected
	/// car, the level or the coin balance; AddCoins already does so while is_garage is set.
	/// </summary>
	public void RefreshGarage() {
		int cars_count = Main.I.cars.Length;

		if(arrow_car_prev != null) {
			arrow_car_prev.SetActive(Main.current_car_id != 0);
		}
		if(arrow_car_next != null) {
			arrow_car_next.SetActive(Main.current_car_id < cars_count - 1 - 1);
		}

		if(Main.current_car_id == 0) {
			arrow_car_prev.SetActive(false);
		} else {
			arrow_car_prev.SetActive(true);
		}

		Main.DebugLog("RefreshGarage. is_play_with_ghost: " + CarController.is_play_with_ghost);

		// Both arrow-animation flags start false here; the locked-car branch and the
		// recommended-car check further down may set one of them back to true.
		is_anim_arrow_car_next = false;
		is_anim_arrow_car_prev = is_anim_arrow_car_next;

		arrow_car_prev_ren.material.color = arrow_car_orig_color;
		arrow_car_next_ren.material.color = arrow_car_orig_color;

		Main.start_realtime = Time.realtimeSinceStartup;

		if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY || BridgePHP.sn == SN_PLATFORM.APP_STORE) {
			car_take_photo_garage.SetActive(false);
		} else {
			car_take_photo_garage.SetActive(false);
		}
		capture_video.SetActive(false);
		// RefreshGargeVideo resets the daily video counter when the calendar day changes, then
		// picks which of the two garage video buttons to show.
		RefreshGargeVideo();

		CarVideoUpdateAll.SetActive(false);

		// Locked car: the player either can buy it or sees the unlock text, and the upgrade, paint
		// and decal buttons are hidden in both cases.
		if(!Car.CurrentAvailable()) {

			// can_buy is true only when some level whose id equals the current car id has points
			// above 0. For example, car 3 becomes buyable once level 3 has been scored.
			bool can_buy = false;
			foreach(Level l in levels) {
				if(l.id == Main.current_car_id && l.GetCurrentPoints() > 0) {
					can_buy = true;
				}
			}
			// Locked car
			if(can_buy) {
				car_locked_block.SetActive(true);
				car_buy.SetActive(true);
				CarVideo.SetActive(false);


				// Car 2 also shows a video counter out of 5 stored under "watchBuyCar_tordero2".
				// Car 6 uses a counter out of 10 and shows the video button only once car 2 is
				// owned.
				if(Main.current_car_id == 2) {
					var watchBuyCar = PlayerPrefs.GetInt("watchBuyCar_tordero" + 2, 0);
					item_Videoprice.text = watchBuyCar + "/" + 5;
					CarVideo.SetActive(true);
				}
				if(Main.current_car_id == 6) {
					var watchBuyCar = PlayerPrefs.GetInt("watchBuyCar_tordero" + 6, 0);
					item_Videoprice.text = watchBuyCar + "/" + 10;
					if(Car.CurrentAvailable(2)) {
						CarVideo.SetActive(true);
					}

				}

				car_locked_label.gameObject.SetActive(false);
				car_create_price.text = Car.Current.price.ToString();
				upgrades_panel_main.SetActive(false);
				SetStatusButtonGO(butt_go, false);

				TextCentering centering = (TextCentering)car_create_price.GetComponent(typeof(TextCentering));
				if(centering != null) {
					centering.Centering();
				}

				// With too few coins the car cannot be bought (is_available_car_buy is false) and
				// the previous arrow is flagged to animate.
				if(GetCoins() < Car.Current.price) {
					is_anim_arrow_car_prev = true;
					is_available_car_buy = false;
					car_buy_renderer.material.color = new Color(1, 1, 1);
				} else {
					is_available_car_buy = true;
				}

				// When a gamepad is present and nothing has focus yet, focus moves to the buy
				// button.
				if(IsGamepadAvailable() && current_button == null) {
					JoystickSetNextButton(car_buy_renderer.gameObject);
				}

			} else {
				// The translated text holds an "[x]" placeholder, which is replaced with the car
				// id.
				string locked_text = Translate.I.DoTranslate("LOCK_CAR_TEXT");
				locked_text = locked_text.Replace("[x]", Main.current_car_id.ToString());
				car_locked_label.text = locked_text;
				car_locked_label.gameObject.SetActive(true);

				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				CarVideo.SetActive(false);
				if(Main.current_car_id == 2) {
					var watchBuyCar = PlayerPrefs.GetInt("watchBuyCar_tordero" + 2, 0);
					item_Videoprice.text = watchBuyCar + "/" + 5;
					CarVideo.SetActive(true);
					car_locked_label.text = "watch video for free";
				}
				if(Main.current_car_id == 6) {
					var watchBuyCar = PlayerPrefs.GetInt("watchBuyCar_tordero" + 6, 0);
					item_Videoprice.text = watchBuyCar + "/" + 10;
					if(Car.CurrentAvailable(2)) {
						CarVideo.SetActive(true);
						car_locked_label.text = "watch video for free";
					}

				}
				upgrades_panel_main.SetActive(false);
				SetStatusButtonGO(butt_go, false);

				if(IsGamepadAvailable() && current_button == null) {
					JoystickSetNextButton(car_buy_renderer.gameObject);
				}
			}
			butt_upgrade.SetActive(false);
			butt_xiexian.SetActive(false);
			butt_xiexian1.SetActive(false);
			butt_xiexian2.SetActive(false);
			butt_paint.SetActive(false);
		} else { // Available car
			// In ghost mode only the car whose id is the level id minus one may race. For example,
			// level 4 allows only car 3; any other owned car is shown as blocked with the
			// mode-lock text.
			if(CarController.is_play_with_ghost && Main.current_car_id != Main.current_level.id - 1) {
				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				CarVideo.SetActive(false);

				car_locked_label.text = Translate.I.DoTranslate("LOCK_CAR_IN_THIS_MODE");
				car_locked_label.gameObject.SetActive(true);
				upgrades_panel_main.SetActive(true);
				SetStatusButtonGO(butt_go, false);
			} else if(Main.current_level != null && Main.current_level.is_random_lvl && !Main.current_level.is_random_lvl_test && Main.current_car_id != Main.current_level.GetRandomCar()) {
				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				CarVideo.SetActive(false);

				car_locked_label.text = Translate.I.DoTranslate("LOCK_CAR_IN_THIS_MODE");
				car_locked_label.gameObject.SetActive(true);
				upgrades_panel_main.SetActive(true);
				SetStatusButtonGO(butt_go, false);
			} else if(Main.current_level != null && Main.current_level.is_extreme && Main.current_car_id != Main.current_level.id - 13) {
				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				CarVideo.SetActive(false);

				car_locked_label.text = Translate.I.DoTranslate("LOCK_CAR_IN_THIS_MODE");
				car_locked_label.gameObject.SetActive(true);
				upgrades_panel_main.SetActive(true);
				SetStatusButtonGO(butt_go, false);
			} else if(Main.current_level != null && Main.current_level.is_halloween && Main.current_car_id != Main.current_level.id - 21) {
				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				CarVideo.SetActive(false);

				car_locked_label.text = Translate.I.DoTranslate("LOCK_CAR_IN_THIS_MODE");
				car_locked_label.gameObject.SetActive(true);
				upgrades_panel_main.SetActive(true);
				SetStatusButtonGO(butt_go, false);

			} else if(Main.current_level != null && Main.current_level.is_transport && Main.current_car_id != 2) {
				car_locked_block.SetActive(true);
				car_buy.SetActive(false);
				CarVideo.SetActive(false);

				car_locked_label.text = Translate.I.DoTranslate("LOCK_CAR_IN_THIS_MODE");
				car_locked_label.gameObject.SetActive(true);
				upgrades_panel_main.SetActive(true);
				SetStatusButtonGO(butt_go, false);

			} else {
				// The all-upgrades video button appears only for cars 2 or 6, when
				// "buyCarIsVideo_tordero" plus the car id is non-zero and
				// IsActiveAllUpgradeVideo01 returns false.
				CarVideoUpdateAll.SetActive((Main.current_car_id == 2 || Main.current_car_id == 6) && !IsActiveAllUpgradeVideo01() && PlayerPrefs.GetInt("buyCarIsVideo_tordero" + Main.current_car_id, 0) != 0);

				car_locked_block.SetActive(false);
				upgrades_panel_main.SetActive(true);
				SetStatusButtonGO(butt_go, true);
				// Focus jumps to GO only if nothing is focused or the focused button has been
				// hidden, so a valid existing selection is kept.
				if(IsGamepadAvailable()) {
					if(current_button == null || !current_button.activeInHierarchy) {
						JoystickSetNextButton(butt_go);
					}
				}

				butt_upgrade.SetActive(true);
				butt_xiexian.SetActive(true);
				butt_xiexian1.SetActive(true);
				butt_xiexian2.SetActive(true);
				butt_paint.SetActive(true);
			}
		}

		// These bounds make sure cars[level.id - 1] is a valid index before it is read.
		if(Main.current_level != null && Main.current_level.id > 0 && Main.current_level.id - 1 < Main.I.cars.Length) {
			// If the level's matching car is not owned, is affordable, is not selected, and the
			// level is not survival, the arrow pointing toward it animates. For example, on level
			// 3 (car 2) with car 4 selected, the previous arrow animates.
			if(Main.current_car_id != Main.current_level.id - 1 && !Car.CurrentAvailable(Main.current_level.id - 1) && GetCoins() >= Main.I.cars[Main.current_level.id - 1].price && !Main.current_level.is_survive) {
				if(Main.current_car_id > Main.current_level.id - 1) {
					is_anim_arrow_car_prev = true;
				} else {
					is_anim_arrow_car_next = true;
				}
			}
		}

		RespawnCar();

		RefreshCoins();

		// When the stored last_hp is non-zero and above the current HP, the old value is drawn
		// first and then animated down. The is_now_animating_hp check stops a second coroutine
		// from starting while one is running.
		int last_car_hp = Car.Current.last_hp;
		int current_car_hp = Car.GetHP();
		if(last_car_hp != 0 && current_car_hp < last_car_hp && !is_now_animating_hp) {
			DrawHP(last_car_hp, 100);

			StartCoroutine(AnimateHP(last_car_hp, current_car_hp, Main.current_car_id));
		} else {
			DrawHP(current_car_hp, 100);
		}

		// Persists the PlayerPrefs changes made during this refresh, including the daily video
		// counters.
		PlayerPrefs.Save();

	}

	/// <summary>
	/// Maps HP to a 0..1 fraction by dividing by 100 and clamping. For example, 75 gives 0.75, so
	/// the bar's x scale becomes 0.75 × car_hp_progress_scale and its colour is three quarters of
	/// the way from red to hp_green_color_old. On PC_STEAM the block is hidden, though the scale is
	/// still set.
	/// </summary>
	void DrawHP(int _hp, int max_hp) {
		float hp_val = Mathf.Clamp(_hp / 100f, 0.0f, 1.0f);

		Vector3 car_hp_progress_local_scale = car_hp_progress.localScale;
		car_hp_progress_local_scale.x = hp_val * car_hp_progress_scale;
		car_hp_progress.localScale = car_hp_progress_local_scale;

		if(BridgePHP.sn == SN_PLATFORM.PC_STEAM) {
			car_hp_block.SetActive(false);
		} else {
			Color hp_color = Color.Lerp(Color.red, hp_green_color_old, hp_val);

			car_hp_value.text = _hp + "%";

			car_hp_progress.GetComponent<Renderer>().material.color = hp_color;
			car_hp_value.GetComponent<Renderer>().material.color = hp_color;
		}
	}

	/// <summary>
	/// Waits half a second, then steps the bar from last_hp toward current_hp. The loop ends early
	/// if the player switches to another car.
	/// </summary>
	IEnumerator AnimateHP(int last_hp, int current_hp, int car_id) {
		is_now_animating_hp = true;

		yield return new WaitForSeconds(0.5f);

		float _time = 0;
		// Mathf.Lerp clamps t at 1, so the final tenth of a second holds current_hp before the
		// loop ends at 1.1.
		while(_time < 1.1f && car_id == Main.current_car_id) {
			int _hp = (int)Mathf.Lerp(last_hp, current_hp, _time);
			DrawHP(_hp, 100);

			_time += Time.deltaTime * 1f;
			yield return null;
		}

		// Storing current_hp as last_hp means the next RefreshGarage draws the value directly
		// instead of replaying the drop.
		Main.I.cars[car_id].last_hp = current_hp;
		is_now_animating_hp = false;
	}

	/// <summary>
	/// The collider follows is_active. The GO button is still greyed out when global fuel is 0, but
	/// its collider stays enabled, so a click still reaches StartRace, which opens the low-fuel
	/// window. Every call also clears the GO attention marker.
	/// </summary>
	public void SetStatusButtonGO(GameObject go, bool is_active) {
		go.GetComponent<Collider>().enabled = is_active;
		bool no_fuel = false;
		if(go == butt_go && Fuel.GetGlobalFuel() <= 0 && is_active) { // no fuel
			no_fuel = true;
		}

		if(is_active && !no_fuel) {
			go.GetComponent<Renderer>().material.color = new Color(1, 1, 1);
		} else {
			go.GetComponent<Renderer>().material.color = inactive_color;
		}

		is_go_after_attention = false;
		butt_go_attention.SetActive(false);
	}

	/// <summary>
	/// Only the colour changes; the ghost button's collider is left alone. Activating it also
	/// restarts Main.start_realtime.
	/// </summary>
	public void SetStatusButtonGHOST(bool is_active) {
		if(is_active) {
			map_go_with_ghost_ren.material.color = new Color(1, 1, 1);
			Main.start_realtime = Time.realtimeSinceStartup;
		} else {
			map_go_with_ghost_ren.material.color = inactive_color;
		}
	}

	/// <summary>
	/// The back window is the map when the shop was opened from the map, otherwise the garage.
	/// Outside IFREE the shop opens only when Purchaser.I exists, after purchasing is initialised
	/// and the free-coins button is refreshed.
	/// </summary>
	void DonateShow(GameObject button_go) {
		if(WindowGUI.current == w_map) {
			w_donate.back_window = WindowGUI.current;
		} else {
			w_donate.back_window = w_garage;
		}

		if(BridgePHP.sn == SN_PLATFORM.IFREE) {
			w_donate.Show();
		} else {
			if(Purchaser.I != null) {
				Purchaser.I.InitializePurchasing();

				DonateCoinsRewardCheckButton(true);

				w_donate.Show();

				if(!Main.isLogs) {
					Main.AnalyticsDonateButtonClick();
				}
			}
		}
	}
	/// <summary>
	/// Raises the additional maximum, then tops fuel up to Fuel.fuel_max. For example, fuel 2 with
	/// a maximum of 5 adds 3.
	/// </summary>
	void RestoreFuelAndAdditionalMax(int value) {
		if(Fuel.I != null) {
			Fuel.I.IncreaseAdditionalMaxFuel(value);

			int cur_fuel = Fuel.GetGlobalFuel();
			if(cur_fuel < Fuel.fuel_max) {
				Fuel.I.IncreaseFuel(Fuel.fuel_max - cur_fuel);
			}

			Fuel.I.UpdateFuelValueGUI();
		}

	}
	/// <summary>
	/// Buys every non-decal shop item at its maximum level for the car index given by the CarName
	/// value.
	/// </summary>
	void FullUpgradeCar(CarName value) {
		foreach(ShopItem si in I.shop_items) {
			if(!si.is_decal) {
				si.Buy(si.MaxLvl(), (int)value);
			}
		}
	}
	void UnlockAllDecals(CarName carName) {
		foreach(ShopItem si in I.decals_items) {
			si.Buy(si.MaxLvl(), (int)carName);
		}
	}
	/// <summary>
	/// Same as the CarName overload, but applied to a range of car indices starting at 0 rather
	/// than to one car.
	/// </summary>
	void UnlockAllDecals() {
		foreach(ShopItem si in I.decals_items) {
			for(int i = 0; i < Main.I.cars.Length - 1; i++) {
				si.Buy(si.MaxLvl(), i);
			}
		}
	}
	/// <summary>
	/// Takes the third '_'-separated part of the item id as a number, so "donate_pack_9" gives 9.
	/// int.Parse throws if that part is missing or not numeric.
	/// </summary>
	public void DonateStart(GameObject donate_go) {
		DonateItem donate = donate_go.GetComponent<DonateItem>();
		string[] ids = donate.id.Split('_');

		int item_id = int.Parse(ids[2]);

		// Remaps pack numbers to product numbers; ids with no case here keep their value. For
		// example, 9 becomes 1, which is product index 0, and the callback below then restores
		// fuel.
		switch(item_id) {
			case 3: item_id = 4; break;
			case 4: item_id = 5; break;
			case 5: item_id = 3; break;



			case 9: item_id = 1; break;
			case 10: item_id = 2; break;
			case 8: item_id = 8; break;
			case 6: item_id = 6; break;
			case 7: item_id = 7; break;
			case 11: item_id = 9; break;
		}

		// The product index is zero-based, hence item_id - 1. The callback switches on the same
		// remapped item_id captured by the closure.
		PaymentTool.PurchaseProduct(item_id - 1, string.Empty, delegate(string str) {
			switch(item_id) {
				case 1:
					RestoreFuelAndAdditionalMax(1);
					break;
				case 2:
					AddCoins(2000, "Purchase", "donate_pack_10");
					break;

				case 3:
					AddCoins(5000, "Purchase", "donate_pack_5");
					break;
				case 4:
					// Flag packs only store their secure pref; CheckDonateItems then reads the
					// flag back and applies the pack's effects.
					Main.SET_SecurePlayersPrefs("d3", 1);
					CheckDonateItems();
					break;
				case 5:
					Main.SET_SecurePlayersPrefs("d4", 1);
					CheckDonateItems();
					break;
				case 8:
					AddCoins(1000, "Purchase", "donate_pack_8");
					Main.SET_SecurePlayersPrefs("d8", 1);
					CheckDonateItems();
					if(WindowGUI.current == w_halloween_pack) {
						GoToBackWindow();
					}
					break;
				case 6:
					AddCoins(5000, "Purchase", "donate_pack_6");
					Main.SET_SecurePlayersPrefs("d6", 1);
					FullUpgradeCar(CarName.Veteran);
					UnlockAllDecals();
					if(WindowGUI.current == w_starter_pack) {
						w_garage.Show(false);
					}
					break;
				case 7:
					AddCoins(15000, "Purchase", "donate_pack_7");
					Main.SET_SecurePlayersPrefs("d7", 1);
					FullUpgradeCar(CarName.Slogger);
					if(WindowGUI.current == w_special_pack_2) {
						w_garage.Show(false);
					}
					CheckDonateItems();
					break;
				// Buys cars 0 to 6, fully upgrades each one and unlocks the decals.
				case 9:
					Main.SET_SecurePlayersPrefs("d11", 1);
					Car.BuyCar(0);
					Car.BuyCar(1);
					Car.BuyCar(2);
					Car.BuyCar(3);
					Car.BuyCar(4);
					Car.BuyCar(5);
					Car.BuyCar(6);
					FullUpgradeCar(CarName.Veteran);
					FullUpgradeCar(CarName.Peacemaker);
					FullUpgradeCar(CarName.Slogger);
					FullUpgradeCar(CarName.Snowstorm);
					FullUpgradeCar(CarName.Speedy);
					FullUpgradeCar(CarName.Electric);
					FullUpgradeCar(CarName.Butcher);
					UnlockAllDecals();
					if(WindowGUI.current == w_special_pack_3) {
						w_garage.Show(false);
					}
					break;
			}
		}, null);
	}
	/// <summary>
	/// Interstitials stay on unless this is Google Play and the stored "dis_adv" value equals
	/// dis_adv_key_value, as written by DisableAdv.
	/// </summary>
	public void CheckDonateItems() {
		if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
			if(Main.HAS_KeyPlayersPrefs("dis_adv") && Main.GET_SecurePlayersPrefs("dis_adv", 0) == dis_adv_key_value) {
				is_adv_show_interstitial = false;
			} else {
				is_adv_show_interstitial = true;
			}
		} else {
			is_adv_show_interstitial = true;
		}
		Main.DebugLog("is_adv_show_interstitial: " + is_adv_show_interstitial);

		// The previous donate_items are hidden first, because the array is replaced by the iOS
		// items followed by the Android additional items. Running this more than once therefore
		// leaves no stray items visible.
		foreach(DonateItem item in donate_items) {
			item.gameObject.SetActive(false);
		}
		DonateItem[] temp_donate_items = new DonateItem[donate_items_ios.Length + donate_items_android_additional.Length];
		Array.Copy(donate_items_ios, temp_donate_items, donate_items_ios.Length);
		Array.Copy(donate_items_android_additional, 0, temp_donate_items, donate_items_ios.Length, donate_items_android_additional.Length);
		donate_items = temp_donate_items;



		// The donate_pack_1 item named "d1" and every donate_pack_2 item stay hidden; all others
		// are shown again before the ownership pass.
		foreach(DonateItem item in donate_items) {
			if(item.name == "d1" && item.id == "donate_pack_1") {
				item.gameObject.SetActive(false);
			} else if(item.id == "donate_pack_2") {
				item.gameObject.SetActive(false);
			} else {
				item.gameObject.SetActive(true);
			}
		}

		foreach(GameObject go in donate_remove_ads_levels) {
			go.SetActive(false);
		}

		bool is_some_pack_disable = false;

		for(int i = 1; i < donate_items.Length; i++) { // отключим по 1 тому что в первый это начальная часть в подарок ну и тому что там отдабажен функционал
			// Ownership is read from the secure pref named after the item's GameObject name.
			// Effects here are only ever switched on, so flags such as is_coins_doubler stay set
			// for the session once a pack is seen.
			if(Main.GET_SecurePlayersPrefs(donate_items[i].gameObject.name) == 1) {
				is_some_pack_disable = true;
				donate_items[i].DisableItem();
				switch(donate_items[i].id) {
					case "donate_pack_2":
						DisableAdv();
						break;
					case "donate_pack_3":
						DisableAdv();
						is_coins_doubler = true;
						foreach(DonateItem item in donate_items) {
							if(item.id == "donate_pack_2") {
								item.DisableItem();
							}
						}
						break;
					case "donate_pack_4":
						DisableAdv();
						is_coins_doubler = true;
						// Unlimited fuel tops fuel up by 99, removes the pending fuel notification
						// when notifications are active, disables fuel, and hides packs 2, 3 and
						// 9.
						Fuel.is_unlimit = true;
						if(Fuel.I != null) {
							Fuel.I.IncreaseFuel(99);
							if(MyNotifications.is_active == 1) {
								MyNotifications.PushLocalDelete("fuel", 3, true);
							}
							Fuel.I.FuelDisable();
						}
						foreach(DonateItem item in donate_items) {
							if(item.id == "donate_pack_2" || item.id == "donate_pack_3" || item.id == "donate_pack_9") {
								item.DisableItem();
							}
						}
						break;
					case "donate_pack_7":
					case "donate_pack_8":
						DisableAdv();
						foreach(DonateItem item in donate_items) {
							if(item.id == "donate_pack_2") {
								item.DisableItem();
							}
						}
						if(donate_items[i].id == "donate_pack_8") {
							is_magnet_pumpkins = true;
						}
						break;
				}
			}
		}

		// The thanks label shows outside Google Play only after at least one owned pack was found
		// in the loop above.
		if(donate_bottom_thanks_label != null && donate_bottom_adv_label != null) {
			if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
				donate_bottom_thanks_label.SetActive(false);
				donate_bottom_adv_label.SetActive(true);
			} else {
				donate_bottom_thanks_label.SetActive(is_some_pack_disable);
				donate_bottom_adv_label.SetActive(false);
			}
		}

	}

	/// <summary>
	/// On Google Play this also stores dis_adv_key_value, so the check at the top of
	/// CheckDonateItems keeps ads off on later runs.
	/// </summary>
	public void DisableAdv() {
		is_adv_show_interstitial = false;
		if(BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY) {
			Main.SET_SecurePlayersPrefs("dis_adv", dis_adv_key_value);
		}
	}

	public void OnBalanceChangedVK() {
	}

	/// <summary>
	/// Coin packs are granted directly; flag packs store their pref and rerun CheckDonateItems.
	/// </summary>
	public void DonateFinishVK(int donate_id) {
		switch(donate_id) {
			case 1:
				AddCoins(1000, "Purchase", null);
				Main.DebugLog("ProcessPurchase: SUCCESS. Product: 1000");
				break;
			case 5:
				AddCoins(5000, "Purchase", null);
				Main.DebugLog("ProcessPurchase: SUCCESS. Product: 5000");
				break;
			case 2:
				Main.SET_SecurePlayersPrefs("d2", 1);
				Main.DebugLog("ProcessPurchase: SUCCESS. Product: Remove Ads");
				CheckDonateItems();
				break;
			case 3:
				Main.SET_SecurePlayersPrefs("d3", 1);
				Main.DebugLog("ProcessPurchase: SUCCESS. Product: Coins Doubler + Remove Ads");
				CheckDonateItems();
				break;
			case 4:
				Main.SET_SecurePlayersPrefs("d4", 1);
				Main.DebugLog("ProcessPurchase: SUCCESS. Product: Remove Fuel + Coins Doubler + Remove Ads");
				CheckDonateItems();
				break;
		}
	}

	/// <summary>
	/// Upper bound used by both coin clamps.
	/// </summary>
	public int MaxCoins() {
		return 999999;
	}

	public static int GetCoins() {
		return Main.GET_SecurePlayersPrefs("co", 0);
	}

	/// <summary>
	/// Analytics are sent only when both the type and the id are given. The total is clamped, so
	/// 999000 plus 2000 stores 999999 and a negative value never drops the balance below 0.
	/// </summary>
	public void AddCoins(int value, string item_type = null, string item_id = null) {
		if(item_type != null && item_id != null) {
			Main.AnalyticsAddCoins(value, item_type, item_id);
		}
		int coins = Mathf.Clamp(GetCoins() + value, 0, MaxCoins());
		Main.SET_SecurePlayersPrefs("co", coins);

		if(is_garage) {
			coins_label.Anim();
			RefreshGarage();
		}
	}

	/// <summary>
	/// Analytics are always sent. When is_refresh_coins is false, the caller has to refresh the
	/// coin display itself.
	/// </summary>
	public void DecreaseCoins(int value, string item_type, string item_id, bool is_refresh_coins = true) {
		Main.AnalyticsDecreaseCoins(value, item_type, item_id);

		int coins = Mathf.Clamp(GetCoins() - value, 0, MaxCoins());
		Main.SET_SecurePlayersPrefs("co", coins);

		coins_additional_label.Anim(value);
		if(is_refresh_coins) {
			RefreshCoins();
		}
	}

	/// <summary>
	/// Missing keys fall back to DateTime.MinValue, so those cooldowns count as already expired. If
	/// one parse fails, the fields after it keep their previous values and only an error is logged.
	/// </summary>
	void RewardsInitOnStart() {
		upgrade_rewarded_car_id = Car.GetLastCarBoughtID();

		coins_rewarded_button_collider = coins_rewarded_button.GetComponent<Collider>();
		donate_coins_rewarded_collider = donate_coins_rewarded.GetComponent<Collider>();

		try {
			coins_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("reward_time", DateTime.MinValue.ToString()));
			donate_coins_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("donate_reward_time", DateTime.MinValue.ToString()));
			revive_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("revive_reward", DateTime.MinValue.ToString()));
			upgrade_rewarded_next_time = DateTime.Parse(PlayerPrefs.GetString("upgrade_reward", DateTime.MinValue.ToString()));
		} catch {
			Main.DebugLogError("Problems with RewardsInitOnStart");
		}
	}

	/// <summary>
	/// With time still remaining, it shows an H:MM:SS countdown (1h 5m 3s gives "1:05:03"; days are
	/// not shown) and disables the button. In the last second it restores the label and re-enables
	/// the button, allowing one more reward. Once the time has passed it only re-enables the
	/// button.
	/// </summary>
	void CoinsRewardUpdate() {
		TimeSpan time = coins_rewarded_next_time - DateTime.Now;
		if(time.TotalSeconds >= 0) {


			if(coins_rewarded_button_collider != null) {
				if(time.TotalSeconds < 1) {
					if(!coins_rewarded_button_collider.enabled) {
						CoinsRewardSetLabel();
						CoinsRewardButtonVisibility(true);
						is_already_use_rewarded = false;
					}
				} else {
					coins_rewarded_label.text = string.Format("{0}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
					if(coins_rewarded_button_collider.enabled) {
						CoinsRewardButtonVisibility(false);
					}
				}
			}
		} else if(coins_rewarded_button_collider != null && !coins_rewarded_button_collider.enabled) {
			CoinsRewardButtonVisibility(true);
		}
	}

	public void CoinsRewardSetLabel() {
		coins_rewarded_label.text = "+" + coins_rewarded + " " + Translate.I.DoTranslate("TO_REWARD");
	}

	/// <summary>
	/// Reads the shown level coins, for example 120, displays 240 and adds 120. The
	/// is_already_use_rewarded flag blocks a repeat until CoinsRewardUpdate clears it.
	/// </summary>
	public void CoinsDoubleReward() {
		if(!is_already_use_rewarded) {
			is_already_use_rewarded = true;
			CoinsRewardButtonVisibility(false);
			TextMesh complete = complete_coins_label;

			int value = int.Parse(complete.text);
			complete.text = value * 2 + "";

			AddCoins(value, "Commercial", "CommercialShown");

			SoundScript.PlaySound(SoundScript.Buy);
		}
		coins_rewarded_label.gameObject.SetActive(false);
	}
	/// <summary>
	/// Same pattern at five times: 120 displays 600 and adds 480.
	/// </summary>
	public void CoinsFiveReward() {
		if(!is_already_use_rewarded) {
			is_already_use_rewarded = true;
			CoinsRewardButtonVisibility(false);
			TextMesh complete = complete_coins_label;

			int value = int.Parse(complete.text);
			complete.text = value * 5 + "";

			AddCoins(value * 4, "Commercial", "CommercialShown");

			SoundScript.PlaySound(SoundScript.Buy);
		}
		coins_rewarded_label.gameObject.SetActive(false);
	}
	public void CoinsReward() {
		if(!is_already_use_rewarded) {
			is_already_use_rewarded = true;
			coins_rewarded_next_time = DateTime.Now.AddHours(0);

			Main.SET_NormalPlayersPrefsString("reward_time", coins_rewarded_next_time.ToString());

			CoinsRewardButtonVisibility(false);
			TextMesh complete = complete_coins_label;
			complete.text += "+" + coins_rewarded;

			AddCoins(coins_rewarded, "Commercial", "CommercialShown");

			SoundScript.PlaySound(SoundScript.Buy);
		}
		coins_rewarded_label.gameObject.SetActive(false);
	}

	/// <summary>
	/// Grants 250 coins and starts a 10-minute cooldown, which is stored so it survives a restart.
	/// </summary>
	public void DonateCoinsReward() {
		donate_coins_rewarded_next_time = DateTime.Now.AddMinutes(10);

		Main.SET_NormalPlayersPrefsString("donate_reward_time", donate_coins_rewarded_next_time.ToString());

		DonateCoinsRewardCheckButton(true);

		AddCoins(250, "Commercial", "CommercialShown");

		SoundScript.PlaySound(SoundScript.Buy);
	}

	/// <summary>
	/// Shows the countdown while time remains; once it has passed, re-enables the button if its
	/// collider is off.
	/// </summary>
	void DonateCoinsTimer() {
		TimeSpan time = donate_coins_rewarded_next_time - DateTime.Now;
		if(time.TotalSeconds >= 0) {
			donate_coins_rewarded_timer.text = string.Format("{0}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
		} else if(donate_coins_rewarded_collider != null && !donate_coins_rewarded_collider.enabled) {
			DonateCoinsRewardCheckButton(true);
		}
	}

	/// <summary>
	/// Stores a one-hour cooldown, adds one fuel, and closes the low-fuel window if it is open.
	/// </summary>
	public void FuelReward() {
		Main.SET_NormalPlayersPrefsString("fuel_reward", DateTime.Now.AddHours(1).ToString());
		Fuel.I.IncreaseFuel(1);

		if(w_fuel_low.gameObject.activeSelf) {
			GoToBackWindow();
		}

		rewarded_fuel.SetActive(false);
	}

	/// <summary>
	/// Returns true when a revive is allowed, meaning the cooldown has passed; it is always true in
	/// the editor.
	/// </summary>
	public bool ReviveCooldown() {
		TimeSpan time = revive_rewarded_next_time - DateTime.Now;

		if(time.TotalMinutes < 0 || Application.isEditor) {
			return true;
		}

		return false;
	}

	public void ReviveSetTime() {
		revive_rewarded_next_time = DateTime.Now.AddHours(1);

		Main.SET_NormalPlayersPrefsString("revive_reward", revive_rewarded_next_time.ToString());
	}

	public void ReviveCancel() {
		if(CarController.I != null) {
			w_revive.Hide();
			CarController.I.FinishVoid();
		}
	}

	/// <summary>
	/// Same rule for the free upgrade: true once upgrade_rewarded_next_time has passed, and always
	/// in the editor.
	/// </summary>
	bool UpgradeRewardedCooldown() {
		TimeSpan time = upgrade_rewarded_next_time - DateTime.Now;

		if(time.TotalMinutes < 0 || Application.isEditor) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts an 8-hour cooldown, then buys the item named by item_name_for_buy for free.
	/// </summary>
	public void UpgradeReward() {
		upgrade_rewarded_next_time = DateTime.Now.AddHours(8);
		Main.SET_NormalPlayersPrefsString("upgrade_reward", upgrade_rewarded_next_time.ToString());

		BuyItem(true);
	}

	/// <summary>
	/// Passing false keeps is_init_upgrade_rewarded set, so SetUpgradeRewardedItem will not pick
	/// another item in this session.
	/// </summary>
	void ResetUpgradeRewardedItem(bool reset_init = true) {
		upgrade_rewarded_item = null;
		PlayerPrefs.DeleteKey("rewarded_item_id");

		if(reset_init) {
			is_init_upgrade_rewarded = false;
		}
	}

	/// <summary>
	/// Runs at most once per session, and only when the cooldown has passed, a rewarded ad is
	/// available and a reward car id exists.
	/// </summary>
	public void SetUpgradeRewardedItem() {
		if(is_init_upgrade_rewarded) {
			return;
		}
		if(!UpgradeRewardedCooldown()) {
			return;
		}
		if(!adv_contoller.IsRewardAvailable()) {
			return;
		}

		Main.DebugLog("SetUpgradeRewardedItem. Current_car: " + upgrade_rewarded_car_id);
		if(upgrade_rewarded_car_id < 0) {
			return;
		}

		is_init_upgrade_rewarded = true;
		int item_id = Main.GET_SecurePlayersPrefs("rewarded_item_id", 0);
		// A stored 0 is treated as "not chosen yet". A fresh pick is drawn at random from the shop
		// items whose button is named "nit" and that are still at level 0 on the reward car, and
		// its index is saved.
		if(item_id == 0) { // результат еще не посчитан
			List<int> available_items = new List<int>();
			for(int i = 0; i < shop_items.Length; i++) {
				switch(shop_items[i].buy_button.name) {
					case "nit":
						if(shop_items[i].CurrentLvl(upgrade_rewarded_car_id) == 0) {
							available_items.Add(i);
						}
						break;
				}
			}

			if(available_items.Count > 0) {
				System.Random rand = new System.Random();
				int rand_item_num = rand.Next(available_items.Count);
				item_id = available_items[rand_item_num];

				upgrade_rewarded_item = shop_items[item_id];

				Main.SET_SecurePlayersPrefs("rewarded_item_id", item_id);
			}
		} else if(item_id >= 0 && item_id < shop_items.Length) {
			upgrade_rewarded_item = shop_items[item_id];
		} else { // не найден апгрейд в полученом закешированом item_id
			upgrade_rewarded_item = null;
		}

		Main.DebugLog("Final Rewarded Item: " + (upgrade_rewarded_item != null ? upgrade_rewarded_item.buy_button.name : "NULL"));
	}

	void FuelRewardCheckButton() {
		bool is_active = false;

		if(adv_contoller.IsRewardAvailable()) {
			if((DateTime.Parse(PlayerPrefs.GetString("fuel_reward", DateTime.MinValue.ToString())) - DateTime.Now).TotalMinutes < 0) {
				is_active = true;
			}
		}

		is_active = true;
		rewarded_fuel.SetActive(is_active);
		// The donate button moves to x 2.06 when the rewarded-fuel button is shown, and to 0 when
		// it is hidden.
		Vector3 vec = donate_button_fuel_low.localPosition;
		vec.x = (!is_active) ? 0 : 2.06f;
		donate_button_fuel_low.localPosition = vec;
	}

	/// <summary>
	/// Inactive means half-grey with the collider off; active means white with the collider on.
	/// </summary>
	public void CoinsRewardButtonVisibility(bool is_active) {
		Color color = new Color(1, 1, 1);
		if(!is_active) {
			color = new Color(0.5f, 0.5f, 0.5f);
		}
		coins_rewarded_button.GetComponent<Renderer>().material.color = color;
		coins_rewarded_label.color = color;
		coins_rewarded_button_collider.enabled = is_active;
	}
}
