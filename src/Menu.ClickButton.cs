/*
 * Handles menu button clicks as a coroutine. It shrinks the pressed object for a short pause,
 * restores the color of the last highlighted GUI element, then uses the button's name to pick one
 * action from a large switch. Most cases show a window, call GoToBackWindow, or pass the request
 * to the ad, payment, replay, rating, screenshot or car systems. Reward cases give lambdas or
 * method groups to AdTool.ShowAdAndVideo, so coins, upgrades and counters change only inside the
 * success callback. isNullClick is cleared at entry and set again after the switch, bracketing the
 * handling of one click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Menu : MonoBehaviour
{
	/// <summary>
	/// click_go is the pressed object and butt_name is matched against the case labels, so renaming
	/// a button GameObject changes which action runs. A null name still gets the press animation
	/// and color reset but no action.
	/// </summary>
	IEnumerator ClickButton(GameObject click_go, string butt_name)
	{
		// Stays false through the 0.1 second press pause and the switch, and becomes true only at
		// the end of this method.
		isNullClick = false;
		Vector3 old_scale = click_go.transform.localScale;
		// Only X and Y shrink to 97 percent and Z is kept; a 1×1 button becomes 0.97×0.97 during
		// the pause.
		click_go.transform.localScale = new Vector3(old_scale.x * 0.97f, old_scale.y * 0.97f, old_scale.z);
		// realtimeSinceStartup is not scaled by Time.timeScale, so the pause still ends when the
		// game runs with time scale zero; the loop yields one frame at a time until then.
		float pauseEndTime = Time.realtimeSinceStartup + 0.1f;
		while(Time.realtimeSinceStartup < pauseEndTime) yield return 0;
		// Restores the saved scale instead of dividing by 0.97, so repeated clicks cannot make the
		// size drift.
		click_go.transform.localScale = old_scale;
		// The previously highlighted element gets color_last back before any action runs.
		if(last_gui) last_gui.material.color = color_last;
						// Clearing the reference keeps the same element from being restored again
						// on the next click.
						last_gui = null;
		
		// A null name skips the whole switch and goes straight to setting isNullClick.
		if(butt_name != null)
		switch(butt_name)
		{
			case "main_play":
				w_map.Show();
				// is_init keeps Init from running a second time on later Play clicks.
				if(!MyNotifications.is_init)
					MyNotifications.Init();
				break;
			
			case "login_facebook":
				// Each social case checks its controller for null first, so a scene without that
				// controller ignores the click; login only activates the controller's GameObject.
				if(facebook_controller != null) facebook_controller.gameObject.SetActive(true);
				break;
			case "facebook_friends":
				if(facebook_controller != null) facebook_controller.GetFriends();
				break;
			case "facebook_exit":
				if(facebook_controller != null) facebook_controller.Logout();
				break;
			// Uses the same GetFriends call as facebook_friends.
			case "replay_facebook_login":
				if(facebook_controller != null) facebook_controller.GetFriends();
				break;
			
			case "twitter_init":
				if(twitter_controller != null) twitter_controller.gameObject.SetActive(true);
				break;
			case "twitter_login":
				if(twitter_controller != null) twitter_controller.Login();
				break;
			case "twitter_logout":
				if(twitter_controller != null) twitter_controller.Logout();
				break;
			
			// These four names match but do nothing, so their clicks only get the press animation.
			case "main_vk":
			case "main_facebook":
			case "main_twitter":
			case "main_zd1":
				break;

			case "zd1_adv_play":
				GoToBackWindow();
				break;
			case "zd1_adv_close":
			case "zd2_adv_close":
				GoToBackWindow();
				break;
			
			case "main_settings":
				ShowSettings();
				break;
			case "settings_close":
			case "restore_purchases_cancel":
				GoToBackWindow();
				break;
			
			case "main_sound":
				// Hidden counter: a click counts only when the FPS display is on, logs are off,
				// the language id is 8 and settings is the current window. Clicks one to six do
				// nothing extra and the seventh calls EnableLogs. The counter is not reset here.
				// The sound toggle runs on every click either way.
				if(Main.isFPS && !Main.isLogs && Translate.lang_id == 8 && WindowGUI.current == w_settings)
				{
					sound_button_clicks++;
					if(sound_button_clicks == 7)
						EnableLogs();
				}
				ChangeSound(true);
				break;
			case "main_music":
				// Same gate, but logs must already be on. The counter resets to 0 on reaching 7,
				// so every seventh qualifying click adds 5000 coins, and fourteen such clicks give
				// 10000.
				if(Main.isFPS && Main.isLogs && Translate.lang_id == 8 && WindowGUI.current == w_settings)
				{
					music_button_clicks++;
					if(music_button_clicks == 7)
					{
						music_button_clicks = 0;
						AddCoins(5000);
					}
				}
				ChangeMusic();
				break;
			
			case "main_info":
				// Flips each child's active state, so a second click restores the first view.
				foreach(GameObject go in childs_in_info)
					go.SetActive(!go.activeSelf);
				break;
			
			case "main_achievements":
			case "main_achievements_big":
				// Achievements are refreshed before the window opens, so it shows current data.
				UpdateAchievements();
				w_achiements.Show();
				break;
			
			case "achiev_back":
				GoToBackWindow();
				break;
			
			case "main_credits":
				w_about.Show();
				break;
			
			case "about_back":
				w_main_menu.Show();
				break;
			
			case "about_main_logo":
				// Every logo click adds to the counter, but the AboutEasterEgg component is
				// enabled only on exactly the 25th click, and only if w_about exists and has that
				// component.
				about_zd_logo_clicks++;
				// This runs on any click while FPS is on and logs are off, whatever the count.
				if(Main.isFPS && !Main.isLogs) EnableLogs();
				if(about_zd_logo_clicks == 25 && w_about != null)
				{
					AboutEasterEgg easter_egg = w_about.gameObject.GetComponent<AboutEasterEgg>();
					if(easter_egg != null)
						easter_egg.enabled = true;
				}
				break;
			
			case "main_reset":
				w_reset_profile.Show();
				break;
			case "reset_ok":
				// Confirming the reset asks PaymentTool to restore earlier purchases. The callback
				// receives each restored product id and reapplies that pack's effects.
				// w_main_menu.Show runs right after the request is made, not inside the callback.
				PaymentTool.RestoreCompletedTransactions((id)=>
				{
					Debug.Log(id + "**************************");
					switch(id)
					{
					// The first two ids only set their flag and refresh the donate items.
					case "com.deadzombiekillingroad.cash4":
						Main.SET_SecurePlayersPrefs("d3", 1);
						CheckDonateItems();
						break;
					case "com.deadzombiekillingroad.cash5":
						Main.SET_SecurePlayersPrefs("d4", 1);
						CheckDonateItems();
						break;
					case "com.deadzombiekillingroad.cash6":
						{
							// Coins are added only when the stored flag was not already 1, so
							// restoring the pack twice gives its coins once. The car upgrade and
							// decal unlock run every time.
							bool buy = false;
							if(Main.GET_SecurePlayersPrefs("d6", 0) != 1) buy = true;
							if(buy) AddCoins(5000,"Purchase","donate_pack_6");
							Main.SET_SecurePlayersPrefs("d6", 1);
							FullUpgradeCar(CarName.Veteran);
							UnlockAllDecals();
							// If the pack's own window is open, the garage replaces it after the
							// restore.
							if(WindowGUI.current == w_starter_pack)
								w_garage.Show();
							break;
						}
					case "com.deadzombiekillingroad.cash7":
						{
							bool buy = false;
							if(Main.GET_SecurePlayersPrefs("d7", 0) != 1) buy = true;
							if(buy) AddCoins(15000,"Purchase","donate_pack_7");
							Main.SET_SecurePlayersPrefs("d7", 1);
							FullUpgradeCar(CarName.Slogger);
							if(WindowGUI.current == w_special_pack_2)
								w_garage.Show();
							CheckDonateItems();
							break;
						}
					case "com.deadzombiekillingroad.cash8":
						{
							bool buy = false;
							if(Main.GET_SecurePlayersPrefs("d8", 0) != 1) buy = true;
							if(buy) AddCoins(1000,"Purchase","donate_pack_8");
							Main.SET_SecurePlayersPrefs("d8", 1);
							CheckDonateItems();
							if(WindowGUI.current == w_halloween_pack)
								GoToBackWindow();
							break;
						}
					case "com.deadzombiekillingroad.cash9":
						// Sets flag d11, buys cars 0 through 6 and fully upgrades the seven named
						// cars; like the other packs, it moves from the pack window to the garage
						// if that window is open.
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

						if(WindowGUI.current == w_special_pack_3)
							w_garage.Show();

						break;
					}
				});
				
				w_main_menu.Show();
				
				break;
			case "reset_cancel":
				GoToBackWindow();
				break;
			
			case "game_exit":
				w_exit.Show();
				break;
			case "exit_ok":
				Application.Quit();
				break;
			case "exit_cancel":
				w_main_menu.Show();
				break;
			
			case "map_go":
				ClickMapToGarage();
				// A normal run clears both the ghost and multiplayer flags.
				CarController.is_play_with_ghost = CarController.is_multiplayer = false;
				break;
			case "map_go_with_ghost":
				// Ghost play needs a selected replay with a non-empty path, and both flags are set
				// before ClickMapToGarage runs. Without one, and if the title text exists,
				// replay_hint_timer is set to one second from now.
				if(ReplayController.current_replay != null && ReplayController.current_replay.path != string.Empty)
				{
					CarController.is_multiplayer = false;
					CarController.is_play_with_ghost = true;
					ClickMapToGarage();
				}
				else if(replay_title_textmesh != null)
				{
					replay_hint_timer = Time.realtimeSinceStartup + 1f;
				}
				break;
			case "map_back":
				GoToBackWindow();
				break;
			case "panel_hide":
				HideMapPanel();
				break;
			
			case "checkpoint_tutorial_cancel":
				GoToBackWindow();
			break;
			
			case "replay_line_gui":
				// Passes the pressed row itself so the controller can tell which replay was
				// chosen.
				ReplayController.I.SelectReplay(click_go);
				break;
			case "replay_tab_all":
				// Tab changes are ignored while a server request or the friends coroutine is still
				// running, so two loads cannot overlap.
				if(!BridgePHP.is_loading && !ReplayController.is_friends_coroutine_working)
					ReplayController.I.ChangeReplayTab(false);
				break;
			case "replay_tab_friends":
				if(!BridgePHP.is_loading && !ReplayController.is_friends_coroutine_working)
					ReplayController.I.ChangeReplayTab(true);
				break;
			
			case "lvl_1":
				// The Level component sits on the button's parent, so every level button can share
				// the name lvl_1.
				Level lvl = click_go.transform.parent.GetComponent<Level>();
				if(lvl) lvl.Select();
				break;
			
			case "butt_go":
				StartRaceGo();
				break;
			case "bad_car_go":
				GoToBackWindow();
				// Goes past the bad-car warning: the window closes, is_go_after_attention is set,
				// then StartRaceGo runs with that flag on.
				is_go_after_attention = true;
				StartRaceGo();
				break;
			case "bad_car_cancel":
				GoToBackWindow();
				break;
			
			case "intro_1_go":
				ExitToGarage();
				break;
			case "intro_2_go":
				w_gameplay.Show();
				is_show_intro_2 = false;
			break;
			
			case "restart_with_fuel":
				// Restarts only a single-player race that has a live CarController; the true and
				// false arguments separate the two restart buttons.
				if(CarController.I != null && !CarController.is_multiplayer)
					CarController.I.Restart(true);
				coins_rewarded_label.gameObject.SetActive(false);
				break;
			case "restart_without_fuel":
				if(CarController.I != null && !CarController.is_multiplayer)
					CarController.I.Restart(false);
				break;
			
			case "pause_cancel":
				ResumePause(true);
				break;
			case "save_fuel_ok":
				ResumePause(false);
				w_gameplay.Show();
				break;
			
			case "butt_back":
				w_map.Show();
				HideMapPanel();
				break;
			
			case "car_next":
				CarNext();
				CheckStarterPackBlock();
				break;
			case "car_prev":
				CarPrev();
				CheckStarterPackBlock();
				break;
			case "car_buy":
				if(!Car.CurrentAvailable())
				{
					// A car not yet owned is bought only if coins cover its price. Otherwise the
					// no-money window gets the shortfall: price 3000 with 1200 coins passes 1800.
					if(GetCoins() >= Car.Current.price)
					{
						SoundScript.PlaySound(SoundScript.Buy);
						// BuyCar runs before DecreaseCoins, and Car.Current.price is read again
						// for the deduction.
						Car.BuyCar();
						DecreaseCoins(Car.Current.price,"BuyCar",Main.current_car_id.ToString());

						// Car 0 is left out of the last-bought record and the upgrade reward
						// target.
						if(Main.current_car_id >= 1)
						{
							Car.SetLastCarBoughtID();
							upgrade_rewarded_car_id = Main.current_car_id;
						}
					
						// Cars 2 and 6 can also be won with videos (see car_video); buying with
						// coins sets their buyCarIsVideo key to 0.
						if(Main.current_car_id == 2 || Main.current_car_id == 6)
						{
							PlayerPrefs.SetInt("buyCarIsVideo_tordero" + Main.current_car_id,0);
						}
						ResetUpgradeRewardedItem();
						RefreshGarage();
					}
					else
					{
						NoMoneyWindow(Car.Current.price - GetCoins());
					}
				}
				break;
			
			// Upgrade and decal buttons pass their own name to PreBuyItem, so the GameObject names
			// must match these labels.
			case "wh":
			case "fuel":
			case "gun":
			case "nit":
			case "arm":
				PreBuyItem(butt_name);
				break;
			
			case "d_empty":
				// -1 removes the decal from the current car.
				if(CarController.I != null) CarController.I.SetDecal(-1);
				break;
			case "d_0":
			case "d_1":
			case "d_2":
			case "d_3":
				PreBuyItem(butt_name);
				break;
			
			case "butt_paint_or_upgrades":
				// Passes the opposite of the upgrades panel's state, switching between upgrades
				// and decals.
				SwitchUpgradesOrDecals(!upgrades_panel.activeSelf);
				break;
			
			case "item_ok":
				ShopItem item = GetCurShopItem();
				if(item != null)
				{
					// Decals cost videos. Each finished ad adds one to a counter keyed by car id
					// and item name, and BuyItem(true) runs once the count reaches
					// GetTotalWatchVideoNum. With a total of 3, views one and two store 1 and 2,
					// and the third buys the item without storing 3.
					if(item.is_decal)
					{
						AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd01,() => {
							int watch_num = Main.GET_SecurePlayersPrefs("WatchVideo" + Main.current_car_id + item_name_for_buy,0);
							watch_num ++;
							int total_num = GetTotalWatchVideoNum(item_name_for_buy);
							if(watch_num >= total_num)
							{
								BuyItem(true);
							}
							else
							{
								Main.SET_SecurePlayersPrefs("WatchVideo" + Main.current_car_id + item_name_for_buy,watch_num);
							}
							w_garage.Show();
						},null);
					}
					else
					{
						// Other items are bought at once, with no video.
						BuyItem();
					}
				}
				break;
			case "item_cancel":
				w_garage.Show();
				break;
			case "freecoins":
				// Coins and the sound come only from the success callback; no failure callback is
				// given.
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06,() => {
					AddCoins(500,"Commercial","CommercialShown");
					SoundScript.PlaySound(SoundScript.Buy);
					w_garage.Show();
				},null);
				break;
			case "donate_button":
				// The shop video buttons are refreshed before the donate window opens.
				RefreshShopVideo();
				w_donate.Show();
				GarageBlockBG();
				break;
			case "donate_cancel":
				GoToBackWindow();
				break;
			case "d1":
			case "d2":
			case "d3":
			case "d4":
			case "d5":
			case "d6":
			case "d7":
			case "d8":
			case "d9":
			case "d10":
			case "d11":
				// All eleven donate buttons share DonateStart, which gets the pressed object to
				// tell them apart.
				DonateStart(click_go);
				break;
			
			case "coins_rewarded_button":
				// Each reward button uses its own ad type and passes a method group as the success
				// callback.
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd02,CoinsReward,null);
				break;
			case "donate_coins_rewarded":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05,DonateCoinsReward,null);
				
				break;
			case "rewarded_fuel":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd04,FuelReward,null);
				break;
			case "rewarded_revive":
				// ReviveCancel is the failure callback, so a failed or skipped video ends the
				// revive offer. The revive timer is reset right after the request.
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd03,CarController.I.ReviveCar,() => {ReviveCancel();});
				if(CarController.I != null) CarController.I.ReviveResetTimer();
				break;
			case "revive_cancel":
				ReviveCancel();
				break;
			case "item_ok_rewarded":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06,UpgradeReward,null);
				break;
			
			case "pause_to_garage":
				ExitToGarage();
				break;
			case "complete_to_garage":
				// After level 0, while is_show_intro_1 is set, the intro window takes the garage's
				// place and no interstitial is requested; the coins reward label is hidden in both
				// branches.
				if(Main.current_level.id == 0 && is_show_intro_1)
				{
					w_intro_1.Show();
				}
				else
				{
					ExitToGarage();
					AdTool.ShowAdAndVideo(AdTool.AdShowType.TableScreenAd03,null,null);
				}
				coins_rewarded_label.gameObject.SetActive(false);
				break;
			
			case "take_photo":
				if(Screenshoter.I != null) Screenshoter.I.ShowInGarage();
				break;
			case "photo_back":
				GoToBackWindow();
				break;
			case "take_photo_action":
				if(Screenshoter.I != null) StartCoroutine(Screenshoter.I.Create());
				break;
			case "complete_screenshot_preview":
				if(Screenshoter.I != null) Screenshoter.I.ShowInCompleteBigPreview();
				break;
			case "complete_photo_back":
				if(Screenshoter.I != null) Screenshoter.I.HideInComplete();
				break;
			
			case "screenshot_to_disk":
				// Each share target starts Screenshoter's Share coroutine on this MonoBehaviour
				// with its own ShareType.
				StartCoroutine(Screenshoter.I.Share(ShareType.to_disk));
				break;
			case "screenshot_to_vk":
				StartCoroutine(Screenshoter.I.Share(ShareType.to_vk));
				break;
			case "screenshot_to_facebook":
				StartCoroutine(Screenshoter.I.Share(ShareType.to_facebook));
				break;
			case "screenshot_to_twitter":
				StartCoroutine(Screenshoter.I.Share(ShareType.to_twitter));
				break;
			
			case "help":
				// Help is blocked while the tutorial has paused the game.
				if(!is_tutorial_paused) ShowHelp();
				break;
			case "help_close":
				GoToBackWindow();
				break;
			case "help_page_next":
				// Next moves on only if a later page exists and is completed: on page 2 of 5 it
				// goes to 3 only when help_items[3].is_completed is true.
				if(help_page_index < help_items.Length - 1 && help_items[help_page_index+1].is_completed)
				{
					help_page_index ++;
					ShowHelp(help_page_index);
				}
				break;
			case "help_page_prev":
				if(help_page_index > 0)
				{
					help_page_index --;
					ShowHelp(help_page_index);
				}
				break;
			
			case "tilt_toggle":
				TiltToggle(true);
				break;
			case "notification_toggle":
				NotificationToggle(true);
				break;
			case "vibration_toggle":
				VibrationToggle(true);
				break;
			case "graphics_toggle":
				GraphicsToggle(true);
				break;
			case "fps_toggle":
				FPSToggle(true);
				break;
			case "facebook_toggle":
				FacebookToggle();
				break;
			case "twitter_toggle":
				TwitterToggle();
				break;
			case "lang_selector":
				if(Translate.I != null) Translate.I.SwitchLang();
				break;
			case "restore_purchase":
				if(Purchaser.I != null) Purchaser.I.RestorePurchases();
				break;
			
			case "rate_me_now":
				string link = "";
				
				Application.OpenURL(link);
				// Storing -1 under rm marks the rate prompt as finished; "later" is the only
				// choice that leaves the counter unchanged.
				counter_rate_me = -1;
				Main.SET_SecurePlayersPrefs("rm", counter_rate_me);
				GoToBackWindow();
				break;
			case "rate_me_later":
				GoToBackWindow();
				break;
			case "rate_me_never":
				counter_rate_me = -1;
				Main.SET_SecurePlayersPrefs("rm", counter_rate_me);
				GoToBackWindow();
				break;
			
			case "main_rating":
				w_rating.Show();
				break;
			case "rating_back":
				GoToBackWindow();
				break;
			case "rating_tab":
				if(RatingController.I != null)
				{
					// The tab id comes from a TabItem on the button's parent.
					TabItem tab_item = click_go.transform.parent.GetComponent<TabItem>();
					if(tab_item != null)
						RatingController.I.ChangeTab(tab_item.id);
				}
				break;
			case "rating_filter_world":
				if(RatingController.I != null)
					RatingController.I.ChangeSegment(0);
				break;
			case "rating_filter_local":
				// Local ranking needs a non-zero country id on the player record.
				if(RatingController.I != null && BridgePHP.player.country_id != 0)
					RatingController.I.ChangeSegment(1);
				break;
			
			case "no_money_ok":
				w_donate.Show();
				break;
			case "no_money_cancel":
				GoToBackWindow();
				break;
			
			case "notif_ok":
				// The second argument is 1 for accept and 0 for decline, and the main menu opens
				// in both cases.
				NotificationToggle(true,1);
				w_main_menu.Show();
				break;
			case "notif_cancel":
				NotificationToggle(true,0);
				w_main_menu.Show();
				break;
			
			case "cheat_cancel":
				GoToBackWindow();
				break;
			case "cheat_all_lvl":
				UseCheat();
				// Gives 999 points to each level with id 0 through 8.
				foreach(Level lvl1 in levels)
					if(lvl1.id >= 0 && lvl1.id <= 8) lvl1.SetPoints(999);
				RefreshGarage();
				break;
			case "cheat_unlock_car":
				UseCheat();
				Main.SET_SecurePlayersPrefs("c" + Main.current_car_id, 1);
				RefreshGarage();
				break;
			case "cheat_remove_car":
				UseCheat();
				// Deletes the car's owned key and each per-item key made from car id plus item
				// button name, then sets HP to 100.
				Main.DELETE_KeyPlayerPrefs("c" + Main.current_car_id);
				foreach(ShopItem itm in shop_items)
					Main.DELETE_KeyPlayerPrefs("c" + Main.current_car_id + itm.buy_button.name);
				Car.SetHP(100);
				RefreshGarage();
				break;
			case "cheat_1000_coins":
				UseCheat();
				AddCoins(1000);
				is_magnet_pumpkins = true;
				RefreshGarage();
				break;
			case "cheat_0_coins":
				UseCheat();
				Main.DELETE_KeyPlayerPrefs("co");
				RefreshGarage();
				break;
			case "cheat_increase_fuel":
				UseCheat();
				if(Fuel.I != null) Fuel.I.IncreaseFuel(99);
				RefreshGarage();
				break;
			case "cheat_decrease_fuel":
				UseCheat();
				if(Fuel.I != null)
				{
					Fuel.I.DecreaseGlobalFuel();
					Fuel.I.SetGlobalFuel(0);
					Fuel.I.UpdateFuelValueGUI();
				}
				RefreshGarage();
				break;
			case "cheat_delete_in_app_purchase":
				UseCheat();
				// Purchase flags are keyed by each donate item's GameObject name; promo packs 1 to
				// 4 are cleared because the loop stops before 5.
				for(int i=0; i<donate_items.Length; i++)
				{
					string s = donate_items[i].gameObject.name;
					Main.DELETE_KeyPlayerPrefs(s);
				}
				Main.DELETE_KeyPlayerPrefs("dis_adv");
				Main.DELETE_KeyPlayerPrefs("amf");
				Main.DELETE_KeyPlayerPrefs("first_donate_and_attempts");
				for(int i=1; i<5; i++)
					Main.DELETE_KeyPlayerPrefs("promoPack"+i);
				CheckDonateItems();
				break;
			case "cheat_delete_all_prefs":
				UseCheat();
				ResetProfile(false,false);
				break;
			
			case "cheat_disable_adv":
				UseCheat();
				is_adv_show_interstitial = false;
				break;
			
			case "cheat_chartboost":
				break;
			
			case "cheat_unity_ads":
				break;
			case "cheat_rewarded_unity_ads":
				break;
			case "cheat_rewarded_chartboost":
				break;
			
			case "cheat_rewarded":
				adv_contoller.ShowRewardedVideo(MyAdvertising.RewardType.None);
				break;
			case "cheat_reset_rewarded":
				// These reward keys are deleted with plain PlayerPrefs, not the secure wrapper
				// used for most other keys in this method.
				PlayerPrefs.DeleteKey("reward_time");
				PlayerPrefs.DeleteKey("donate_reward_time");
				PlayerPrefs.DeleteKey("revive_reward");
				PlayerPrefs.DeleteKey("upgrade_reward");
				PlayerPrefs.DeleteKey("fuel_reward");
				break;
			
			case "cheat_unity_iap_promo_1":
				adv_contoller.ShowPromo(MyAdvertising.PromoName.PromoAd_01,true);
				break;
			case "cheat_unity_iap_promo_2":
				adv_contoller.ShowPromo(MyAdvertising.PromoName.PromoAd_02,true);
				break;
			case "cheat_unity_iap_promo_3":
				adv_contoller.ShowPromo(MyAdvertising.PromoName.PromoAd_03,true);
				break;
			case "cheat_unity_iap_promo_4":
				adv_contoller.ShowPromo(MyAdvertising.PromoName.PromoAd_04,true);
				break;
			
			case "cheat_test_notification":
				// Schedules a local notification 30 seconds from now with translated text.
				MyNotifications.PushLocalStart(
					System.DateTime.Now.AddSeconds(30),
					Translate.I.DoTranslate("NOTIF_1"),
					"3days",
					1
				);
				break;
			
			case "cheat_rate_me":
				w_rate_me.Show();
				break;
			
			case "fuel_low_cancel":
			case "hp_info_cancel":
				w_garage.Show();
				break;
			case "hp_info_button":
				w_hp_info.Show();
				break;
			
			case "google_play_toggle":
				GooglePlayServiceToggle();
				break;
			case "google_play_achievements":
				// The platform UIs open only when the Social local user is authenticated;
				// otherwise the click does nothing.
				if(Social.localUser.authenticated)
					Social.ShowAchievementsUI();
				break;
			case "google_play_rating":
				if(Social.localUser.authenticated)
					Social.ShowLeaderboardUI();
				break;
			
			case "save_local":
				ConfirmSaves();
				break;
			case "save_server":
				ConfirmSaves(true);
				break;
			case "saves_confirm_ok":
				// is_selected_server_save picks which save source SETSaves uses.
				SETSaves(is_selected_server_save);
				break;
			case "saves_confirm_cancel":
				GoToBackWindow();
				break;
			
			case "unlock_ok":
				is_unlock_full_game = true;
				w_map.Show();
				break;
			case "unlock_cancel":
				w_map.Show();
				break;
			case "bonus_1000_close":
				GoToBackWindow();
				break;
			
			case "go_to_google_play":
			case "go_to_appstore":
				break;
			case "starter_pack_button":
				w_starter_pack.Show();
				break;
			case "starter_pack_button2":
				w_special_pack_2.Show();
				break;
			case "starter_pack_button3":
				w_special_pack_3.Show();
				break;
			case "halloween_pack_button":
				w_halloween_pack.Show();
				break;
			case "starter_pack_close":
			case "special_pack_2_close":
			case "special_pack_3_close":
			case "halloween_pack_close":
				GoToBackWindow();
				break;
			case "gdpr_agree":
				Main.SET_SecurePlayersPrefs("gdpr", 1);
				w_main_menu.Show();
				break;
			case "gdpr_terms":
				break;
			case "butt_addFuel":

				Debug.Log("aaaaaaaaaaaaa");
				GarageBlockBG();
				w_fuel_low.Show(true);
				FuelRewardCheckButton();
				
				break;

			case "butt_upgrade":
				Debug.Log("butt_upgrade");
				// The upgrade and paint panels exclude each other: toggling one also closes the
				// other if it is open.
				ShowUpgrades(!upgrades_panel.activeSelf);
				if(decals_panel.activeSelf)
					ShowDecals(!decals_panel.activeSelf);
				break;

			case "butt_paint":
				Debug.Log("butt_paint");
				ShowDecals(!decals_panel.activeSelf);
				if(upgrades_panel.activeSelf)
					ShowUpgrades(!upgrades_panel.activeSelf);
				break;
			case "butt_fire_tordero":
				Debug.Log("sss");
				break;
			case "main_play (1)":
				Debug.Log("sss");
				break;
			case "all upgrade video":

				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd06, () => {
						PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id , 1);
						FreeUpgradeAllItem();
						RefreshShopItems();
				},null);
				break;
			case "butt_video1500":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () => {
						// Garage video rewards share one view counter,
						// "watchGargeVideoTime_tordero". The shop versions below use a separate
						// key.
						int watchtime = PlayerPrefs.GetInt("watchGargeVideoTime_tordero", 0);
						watchtime++;
						PlayerPrefs.SetInt("watchGargeVideoTime_tordero",watchtime);
						RefreshGargeVideo();
					AddCoins(1500,"Commercial","CommercialShown");
					SoundScript.PlaySound(SoundScript.Buy);
					},null);
				Debug.Log("sss");
				break;
			case "butt_video500":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () => {
					int watchtime = PlayerPrefs.GetInt("watchGargeVideoTime_tordero", 0);
					watchtime++;
					PlayerPrefs.SetInt("watchGargeVideoTime_tordero",watchtime);
					RefreshGargeVideo();
					AddCoins(500,"Commercial","CommercialShown");
					SoundScript.PlaySound(SoundScript.Buy);
					},null);
				break;
			// Shop video buttons count views on their own key and refresh the shop buttons before
			// adding coins.
			case "1500":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () => {
						int watchtime = PlayerPrefs.GetInt("watchShopVideoTime_tordero", 0);
						watchtime++;
						PlayerPrefs.SetInt("watchShopVideoTime_tordero",watchtime);
						RefreshShopVideo();
					AddCoins(1500,"Commercial","CommercialShown");
					SoundScript.PlaySound(SoundScript.Buy);
					},null);
				break;
			case "500":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd05, () => {
						int watchtime = PlayerPrefs.GetInt("watchShopVideoTime_tordero", 0);
						watchtime++;
						PlayerPrefs.SetInt("watchShopVideoTime_tordero",watchtime);
						RefreshShopVideo();
					AddCoins(500,"Commercial","CommercialShown");
					SoundScript.PlaySound(SoundScript.Buy);
					},null);
				break;
			
			case "doubleaward":
				Debug.Log("sss");
				// The double-reward button hides only after the ad succeeds, so a failed video
				// leaves it usable.
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd02, () => {
					CoinsDoubleReward();
								doubleaward.SetActive(false);
				},null);
				
				break;
			case "videobtn":
				// The five-times reward also hides the double-reward button and its own block, and
				// sets the completion block's scale back to one.
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd08, () => {
					CoinsFiveReward();
								doubleaward.SetActive(false);
				FiveRewardBlock.SetActive(false);
				complete_main_block.transform.localScale = Vector3.one;
				},null);
				break;
			case "car_video":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd07, () => {
					// Video purchase: car 2 needs 5 views and car 6 needs 10. Each view adds one
					// to watchBuyCar. Below the target, the price label shows progress such as
					// 3/5. At the target, buyCarIsVideo becomes 1 and the car is bought. Views for
					// any other car id change nothing.
					if(Main.current_car_id == 2)
					{
						int n = PlayerPrefs.GetInt("watchBuyCar_tordero" + 2 , 0);
						n++;
						if(n >= 5)
						{
							PlayerPrefs.SetInt("buyCarIsVideo_tordero" + 2,1);
							PlayerPrefs.SetInt("watchBuyCar_tordero" + 2 ,n);
							Car.BuyCar();
							RefreshGarage();
						}else
						{
							PlayerPrefs.SetInt("watchBuyCar_tordero" + 2 ,n);
							item_Videoprice.text = n + "/" + 5;
						}
					}else if(Main.current_car_id == 6)
					{
						int n = PlayerPrefs.GetInt("watchBuyCar_tordero" + 6 , 0);
						n++;
						if(n >= 10)
						{
							PlayerPrefs.SetInt("buyCarIsVideo_tordero" + 6,1);
							PlayerPrefs.SetInt("watchBuyCar_tordero" + 6 ,n);
							Car.BuyCar();
							RefreshGarage();
						}else
						{
							PlayerPrefs.SetInt("watchBuyCar_tordero" + 6 ,n);
							item_Videoprice.text = n + "/" + 10;
						}
					}
				},null);

				break;
			
			case "car_all upgrade":
				AdTool.ShowAdAndVideo(AdTool.AdShowType.VideoAd07, () => {
						// The current car id is cast to CarName, so the enum order must match the
						// car ids. The full-upgrade button is hidden once the upgrade is applied.
						FullUpgradeCar((CarName)Main.current_car_id);
						UnlockAllDecals((CarName)Main.current_car_id);
						RefreshShopItems();
						CarVideoUpdateAll.SetActive(false);
				 },null);
				break;


		}
		
		// Set after the switch whether or not a case matched.
		isNullClick = true;
	}
}
