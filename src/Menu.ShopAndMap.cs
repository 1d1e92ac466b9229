/*
 * Drives the garage shop and the level map screens of the menu. RefreshCoins writes the coin count
 * and, while the garage window is current, calls RefreshShopItems. RefreshShopItems updates each
 * item's bar and price, uses the IsActiveAllUpgradeVideo checks to decide whether the all-upgrade
 * video button shows, and sets the attention markers by what the player can afford. UpdateMap
 * refreshes every level marker and, for the selected level, calls UpdateMapPanel, which fills the
 * panel and then positions it through ShowMapPanel and AnimateMapPanelSlide. Main.start_realtime
 * is shared state: RefreshShopItems and AnimateElement reset it, and ShopItemsLightAnimation
 * measures its colour pulse from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using JsonFx.Json;
using UnityEngine.SocialPlatforms;
using System;
using UnityEngine.UI;

public partial class Menu : MonoBehaviour
{
    /// <summary>
    /// With is_full_check false, only donate_button_attention is updated. With true, the rewarded
    /// button's tint, collider, timer and attention marker are also set. The reward counts as
    /// active only when its next time has passed and the ad controller reports a reward available.
    /// </summary>
    public void DonateCoinsRewardCheckButton(bool is_full_check)
    {
        bool is_active = false;
        if (is_full_check)
        {
            donate_coins_rewarded.SetActive(false);
            donate_coins_rewarded_timer.gameObject.SetActive(false);
        }
        bool is_show_timer = false;
        // A negative minute difference means the next time is already past. For example, a next
        // time of 10:00 and a current time of 10:05 give -5, so the reward may be offered if an ad
        // is ready. Otherwise the countdown timer is shown instead.
        if ((donate_coins_rewarded_next_time - DateTime.Now).TotalMinutes < 0)
        {
            if (adv_contoller.IsRewardAvailable())
            {
                is_active = true;
            }
        }
        else
        {
            is_show_timer = true;
        }
        if (is_full_check)
        {
            // An unavailable reward is tinted grey and its collider is disabled, so it stays
            // visible but cannot be clicked.
            Color l_color = Color.white;
            if (!is_active)
                l_color = Color.grey;

            donate_coins_rewarded.SetActive(false);
            donate_coins_rewarded.GetComponent<Renderer>().material.color = l_color;
            donate_coins_rewarded_collider.enabled = is_active;

            donate_coins_rewarded_timer.gameObject.SetActive(is_show_timer);
        }
        // The donate button marker follows the reward state on both quick and full checks.
        donate_button_attention.SetActive(is_active);
        if (is_full_check)
        {
            donate_coins_rewarded_attention.SetActive(is_active);
        }
    }

    /// <summary>
    /// Returns true only when every non-decal item is at or above its max level. The loop stops at
    /// the first item below max. With no items, or with only decal items, is_full_max stays false
    /// and the method returns false.
    /// </summary>
    bool IsActiveAllUpgradeVideo01()
    {
        bool is_full_max = false;
        foreach (ShopItem item in shop_items)
        {
            int current_lvl = item.CurrentLvl();
            if (item.is_decal)
                continue;
            is_full_max = current_lvl >= item.MaxLvl();
            if (!is_full_max)
            {
                break;
            }
        }

        return is_full_max;
    }
    /// <summary>
    /// The per-car click flag defaults to 0 when unset, so this is true until the all-upgrade video
    /// has been marked as clicked for the current car.
    /// </summary>
    bool IsActiveAllUpgradeVideo02()
    {
        if (PlayerPrefs.GetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0) == 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Returns true on the first call ever, or whenever the stored calendar day differs from today,
    /// and then stores today's date. The date keys are shared by all cars, but only the current
    /// car's click flag is reset to 0. For example, if the stored day is 14 and today is 15 in the
    /// same month, the day branch resets the flag and returns true.
    /// </summary>
    bool IsActiveAllUpgradeVideo03()
    {
        int Year = System.DateTime.Now.Date.Year;
        int Month = System.DateTime.Now.Month; // Возвращает месяц (от 1 до 12 включительно)
        int Day = System.DateTime.Now.Date.Day; // Возвращает день (от 1 до 31 включительно)
        // First run: there is no stored date yet, so today is stored and the method returns true
        // without touching the click flag.
        if (PlayerPrefs.HasKey("year_upgradeItem_tordero") == false)
        {
            PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
            PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
            PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);

            return true;
        }
        // Year, then month, then day are compared in turn. Any mismatch counts as a new day.
        if (Year != PlayerPrefs.GetInt("year_upgradeItem_tordero", 0))
        {
            PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
            PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
            PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);
            PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0);

            return true;
        }
        else
        {
            if (Month != PlayerPrefs.GetInt("month_upgradeItem_tordero", 0))
            {
                PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
                PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
                PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);
                PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0);

                return true;
            }
            else
            {
                if (Day != PlayerPrefs.GetInt("day_upgradeItem_tordero", 0))
                {
                    PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
                    PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
                    PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);
                    PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0);

                    return true;
                }
            }
        }

        // The stored date equals today, so the button stays hidden for this car.
        return false;
    }
    /// <summary>
    /// Folds the three checks above into one. It is true when all non-decal items are maxed, or
    /// when the click flag is 0, or when the day has changed. Note that RefreshShopItems instead
    /// requires that not all items are maxed.
    /// </summary>
    bool IsActiveAllUpgradeVideo()
    {
        bool is_full_max = false;
        foreach (ShopItem item in shop_items)
        {
            int current_lvl = item.CurrentLvl();
            if (item.is_decal)
                continue;
            is_full_max = current_lvl >= item.MaxLvl();
            if (!is_full_max)
            {
                break;
            }
        }

        if (is_full_max)
        {
            return true;
        }

        // The date check below is skipped while the flag is 0, so the stored date is not refreshed
        // on such a call.
        if (PlayerPrefs.GetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0) == 0)
        {
            return true;
        }

        int Year = System.DateTime.Now.Date.Year;
        int Month = System.DateTime.Now.Month; // Возвращает месяц (от 1 до 12 включительно)
        int Day = System.DateTime.Now.Date.Day; // Возвращает день (от 1 до 31 включительно)
        if (PlayerPrefs.HasKey("year_upgradeItem_tordero") == false)
        {
            PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
            PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
            PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);

            return true;
        }
        if (Year != PlayerPrefs.GetInt("year_upgradeItem_tordero", 0))
        {
            PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
            PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
            PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);
            PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0);

            return true;
        }
        else
        {
            if (Month != PlayerPrefs.GetInt("month_upgradeItem_tordero", 0))
            {
                PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
                PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
                PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);
                PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0);

                return true;
            }
            else
            {
                if (Day != PlayerPrefs.GetInt("day_upgradeItem_tordero", 0))
                {
                    PlayerPrefs.SetInt("year_upgradeItem_tordero", Year);
                    PlayerPrefs.SetInt("month_upgradeItem_tordero", Month);
                    PlayerPrefs.SetInt("day_upgradeItem_tordero", Day);
                    PlayerPrefs.SetInt("clickallupgradevideo_tordero" + Main.current_car_id, 0);

                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Affordability markers depend on the coin total, so the shop is re-evaluated after every coin
    /// change, but only while the garage window is current. Text is re-centred only when a
    /// TextCentering component is present.
    /// </summary>
    public void RefreshCoins()
	{
		coins_label.tm.text = GetCoins().ToString();

		TextCentering tc = coins_label.GetComponent<TextCentering>();
		if (tc != null)
			tc.Centering();

		if (WindowGUI.current == w_garage)
        {
			RefreshShopItems();
		}
	}

    public void RefreshShopItems()
    {
        // Resetting the pulse start makes ShopItemsLightAnimation begin again from white after
        // each refresh.
        Main.start_realtime = Time.realtimeSinceStartup;

        if (WindowGUI.current == w_garage)
            SetUpgradeRewardedItem();

        foreach (ShopItem item in shop_items)
        {
            int current_lvl = item.CurrentLvl();
            item.UpdateProgressBarAndPrice(current_lvl);
        }

        // The button is shown only when at least one non-decal item is below max and either the
        // flag is 0 or a new day began. Because 02 is checked first, 03 runs, and updates the
        // stored date, only when the flag is already set.
        butt_allUpgradeVideo.SetActive(false);
        if (IsActiveAllUpgradeVideo01() == false)
        {
            if (IsActiveAllUpgradeVideo02())
            {
                butt_allUpgradeVideo.SetActive(true);
            }
            else
            {
                if (IsActiveAllUpgradeVideo03())
                {
                    butt_allUpgradeVideo.SetActive(true);
                }
            }
        }

        // donate_attention ends up on only if some item below max is affordable. For example, with
        // 500 coins and a price of 400 at the current level, the marker and that item's UpObj turn
        // on; with a price of 600 the UpObj turns off. Decal items are included here, unlike in
        // IsActiveAllUpgradeVideo01.
        donate_attention.SetActive(false);

        if (IsActiveAllUpgradeVideo01() == false)
        {
            foreach (ShopItem item in shop_items)
            {
                int current_lvl = item.CurrentLvl();

                if (current_lvl < item.MaxLvl())
                {
                    if (GetCoins() >= item.PriceFinal(current_lvl))
                    {
                        donate_attention.SetActive(true);
                        if (item.UpObj != null)
                        {
                            item.UpObj.SetActive(true);
                        }
                    }
                    else
                    {
                        if (item.UpObj != null)
                        {
                            item.UpObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (item.UpObj != null)
                    {
                        item.UpObj.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // When every non-decal item is maxed, all UpObj markers are hidden, including those of
            // decal items.
            foreach (ShopItem item in shop_items)
            {
                if (item.UpObj != null)
                {
                    item.UpObj.SetActive(false);
                }
            }
        }
        
        Main.DebugLog("RefreshShopItems");
        // The tutorial check runs after the markers are set, so it sees the refreshed shop state.
        if (WindowGUI.current == w_garage && IsNeedShowGarageTutorial())
            ShowGarageTutorial();

        // Items in shop_items02 only get their bar and price updated; their attention markers are
        // not touched.
        foreach (ShopItem item in shop_items02)
        {
            int current_lvl = item.CurrentLvl();
            item.UpdateProgressBarAndPrice(current_lvl);
        }
    }
    /// <summary>
    /// Maps four item names to a video count; any other name yields 0.
    /// </summary>
    int GetTotalWatchVideoNum(string name)
    {
        switch (name)
        {
            case ("d_0"):
                return 1;
            case ("d_1"):
                return 3;
            case ("d_2"):
                return 5;
            case ("d_3"):
                return 7;
            default:
                return 0;
        }
    }
    /// <summary>
    /// PingPong with length 1 moves t from 0 to 1 and back each second, measured from
    /// Main.start_realtime. For example, 1.25 s gives 0.75 and 2.5 s gives 0.5. A hovered item uses
    /// both colours multiplied by hover_color_transp. While a gamepad is available, the colour is
    /// held at white.
    /// </summary>
    void ShopItemsLightAnimation()
    {
        foreach (ShopItem item in shop_items)
        {
            if (item.is_need_color_animation)
            {
                if (!IsGamepadAvailable())
                {
                    float new_t = Mathf.PingPong(Time.realtimeSinceStartup - Main.start_realtime, 1);
                    if (button_hover_ren == item.ren)
                    {
                        item.ren.material.color = Color.Lerp(Color.white * hover_color_transp, item_color_anim_3 * hover_color_transp, new_t);
                    }
                    else
                    {
                        item.ren.material.color = Color.Lerp(Color.white, item_color_anim_3, new_t);
                    }
                }
                else
                {
                    item.ren.material.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// The selected level's panel is refreshed with mouse or touch at once, but with a gamepad only
    /// on the second click. UpdateParams runs for every level. The level-3 lock overlay shows only
    /// on two platforms, while the full game is locked and both that level and its cursor are
    /// active.
    /// </summary>
    public void UpdateMap()
    {
        foreach (Level cur_lvl in levels)
        {
            if (cur_lvl == Main.current_level)
            {
                if ((!IsGamepadAvailable()) || (IsGamepadAvailable() && (Main.current_level_clicks == 2)))
                    UpdateMapPanel(cur_lvl);
            }
            cur_lvl.UpdateParams();
            if (cur_lvl.id == 3)
            {
                if (((BridgePHP.sn == SN_PLATFORM.IFREE || BridgePHP.sn == SN_PLATFORM.PC_INTEL) && ((!is_unlock_full_game) && (cur_lvl.gameObject.activeSelf) && (cur_lvl.cursor_trans.gameObject.activeSelf))))
                {
                    map_3lvl_locked.SetActive(true);
                }
                else
                {
                    map_3lvl_locked.SetActive(false);
                }
            }
        }

        Main.DebugLog("UpdateMap");
        // The total is read after every level has run UpdateParams.
        grand_total_points_label.text = Level.GrandTotalPoints(true).ToString();
    }

    public void UpdateMapPanel(Level lvl)
    {
        lvl_name.text = lvl.GetLevelName();
        lvl_points.text = lvl.GetCurrentPoints().ToString();

        if (lvl.is_playable_with_ghost)
        {
            lvl_time_icon.SetActive(true);
            int ms = Main.current_level.GetRaceTime();
            // The stored value is treated as hundredths of a second, and it is read from
            // Main.current_level rather than lvl. For example, 12345 becomes 123.45 s, which gives
            // minutes (int)123.45/60 = 2 and seconds 123.45 % 60 = 3.45, shown as "2:03.45". A
            // value of 0 means no time is recorded and shows "---".
            if (ms != 0)
            {
                lvl_time.text = string.Format("{0}:{1:00.00}", (int)(ms / 100f) / 60, (ms / 100f) % 60);
            }
            else
            {
                lvl_time.text = "---";
            }
        }
        else
        {
            lvl_time_icon.SetActive(false);
            lvl_time.text = string.Empty;
        }

        random_lvl_block.SetActive(lvl.is_random_lvl);
        endless_lvl_block.SetActive(lvl.is_survive);
        tutorial_or_extreme_lvl_block.SetActive((lvl.id == 0 || lvl.is_extreme));
        halloween_lvl_block.SetActive(lvl.is_halloween);
        rating_halloween_title.SetActive(false);
        transport_lvl_block.SetActive(lvl.is_transport);

        // Levels with ids 0 to 8 show the points icon. Other levels show a text score line, which
        // is hidden for survive levels.
        if (lvl.id >= 0 && lvl.id <= 8)
        {
            lvl_points_icon.SetActive(true);
            lvl_points_small.gameObject.SetActive(false);
        }
        else
        {
            lvl_points_small.text = Translate.I.DoTranslate("RATING_SCORES") + ": " + lvl.GetCurrentPoints();

            lvl_points_icon.SetActive(false);
            lvl_points_small.gameObject.SetActive(!lvl.is_survive);
        }

        // Only the first matching mode fills its description, in this order: random, survive,
        // tutorial (id 0), extreme, halloween, transport.
        if (lvl.is_random_lvl)
        {
            random_lvl_car_label.text = Main.I.cars[lvl.GetRandomCar()].name;
            random_lvl_setting_label.text = Translate.I.DoTranslate("LEVEL") + ": " + Translate.I.DoTranslate(((LvlSetting)lvl.GetRandomSetting()).ToString());
            Main.SetText(random_lvl_mode_desc, Translate.I.DoTranslate("RANDOM_DESC"));
        }
        else if (lvl.is_survive)
        {
            endless_lvl_distance_label.text = lvl.GetDistance() + " " + Translate.I.DoTranslate("METR") + ".";
            Main.SetText(endless_lvl_mode_desc, Translate.I.DoTranslate("SURVIVE_DESC"));
        }
        else if (lvl.id == 0)
        {
            Main.SetText(tutorial_or_extreme_lvl_label, Translate.I.DoTranslate("TUTORIAL_DESC"));
        }
        else if (lvl.is_extreme)
        {
            Main.SetText(tutorial_or_extreme_lvl_label, Translate.I.DoTranslate("EXTREME_DESC"));
        }
        else if (lvl.is_halloween)
        {
            halloween_pumpkin_label.text = lvl.GetPumpkins() + "/" + lvl.GetPumkinsMAX();
            Main.SetText(halloween_mode_desc, Translate.I.DoTranslate("HALLOWEEN_DESC"));
            if (lvl.is_low_gravity)
            {
                halloween_mode_desc.text += System.Environment.NewLine + System.Environment.NewLine + "<color=#FF6600FF>" + Translate.I.DoTranslate("BONUS") + ":</color> " + Translate.I.DoTranslate("LOW_GRAVITY") + "!";
            }
        }
        else if (lvl.is_transport)
        {
            Main.SetText(transport_mode_desc, Translate.I.DoTranslate("TRANSPORT_DESC"));
            // The canister count is always shown out of a fixed 3.
            transport_fuel_canisters_label.text = lvl.GetFuelCanisters() + "/" + 3;
        }

        // The stars block needs at least one star entry. The tasks block is also hidden for
        // transport levels.
        map_panel_stars_block.SetActive((lvl.stars.Length > 0));
        map_panel_tasks_block.SetActive((lvl.stars.Length > 0) && (!lvl.is_transport));

        // The replay block is offered only for ghost levels, and not on the three listed
        // platforms.
        bool is_show_replay_block = (lvl.is_playable_with_ghost) && (BridgePHP.sn != SN_PLATFORM.PREMIUM_NO_WWW) && (BridgePHP.sn != SN_PLATFORM.WEBGL_PORTALS) && (BridgePHP.sn != SN_PLATFORM.PC_STEAM);

        // Replay labels, title and panel are cleared first, so the previous level's replay state
        // does not carry over when the block is skipped.
        replay_title.SetActive(false);
        replay_error_label_1.text = halloween_error_label_1.text = replay_error_label_2.text = string.Empty;
        replay_panel.SetActive(false);

        SetStatusButtonGHOST(false);
        if ((ReplayController.I != null) && (is_show_replay_block))
        {
            ReplayController.I.CleanReplayPanel();

            if (lvl.is_playable_with_ghost)
            {
                ReplayController.current_replay = null;

                if (replay_title_textmesh != null)
                {
                    replay_title_textmesh.color = Color.white;
                }

                // The replay tab opens only after the level has points; otherwise the unlock
                // message is shown.
                if (lvl.GetCurrentPoints() > 0)
                {
                    ReplayController.I.ChangeReplayTab(false);
                }
                else
                {
                    Main.SetText(replay_error_label_1, Translate.I.DoTranslate("UNLOCK_AFTER_FINISHED"));
                }
            }
        }

        // Non-random levels can always be raced. A random level can be raced only with zero points
        // or with its test flag set. ClickMapToGarage applies the same rule before opening the
        // garage.
        bool is_show_race = ((lvl.is_random_lvl == false) || ((lvl.is_random_lvl == true) && ((lvl.current_points == 0) || (lvl.is_random_lvl_test))));
        SetStatusButtonGO(map_go, is_show_race);
        map_go_bg.SetActive(false);
        map_go_with_ghost.SetActive(false);
        map_go_with_ghost_bg.SetActive(false);

        ShowMapPanel();
        // On the gamepad's second click, focus moves to the go button if racing is allowed, else
        // to panel_hide.
        if ((IsGamepadAvailable()) && (Main.current_level_clicks == 2))
        {
            JoystickSetNextButton((is_show_race) ? map_go : panel_hide);
        }
    }

    public void ShowMapPanel()
	{
		// The coroutine yields once, so the panel is placed and shown in a single step.
		StartCoroutine(AnimateMapPanelSlide(SlideWindow.Show));
	}

    /// <summary>
    /// The panel is deactivated at once. With a gamepad the selection is kept, its click count is
    /// reset to 0 and focus returns to its map point. Otherwise the selection is cleared. In both
    /// cases the following UpdateMap does not reopen the panel.
    /// </summary>
    public void HideMapPanel(bool is_anim = true)
	{
        lvl_panel_tr.gameObject.SetActive(false);
        if (Main.current_level != null)
        {
            if (IsGamepadAvailable())
            {
                Main.current_level_clicks = 0;
                JoystickSetNextButton(Main.current_level.point_ren.gameObject);
            }
            else
            {
                Main.current_level = null;
            }
            UpdateMap();
        }
    }

    /// <summary>
    /// Main.current_level must be set before this is called. The tutorial level (id 0) loads its
    /// scene directly after CheckGravity. A locked level 3 on the two limited platforms stops here,
    /// and only IFREE shows the unlock window.
    /// </summary>
    public void ClickMapToGarage()
    {
        if (Main.current_level.id == 0)
        {
            CheckGravity();
            Main.LoadLevel(Main.current_level.scene_id);
        }
        else
        {
            if (((BridgePHP.sn == SN_PLATFORM.IFREE || BridgePHP.sn == SN_PLATFORM.PC_INTEL) && (!is_unlock_full_game) && (!Main.current_level.is_random_lvl) && (Main.current_level.id == 3)))
            {
                if (BridgePHP.sn == SN_PLATFORM.IFREE)
                {
                    w_unlock_full_game.Show(true);
                }
                return;
            }

            if (Main.current_level.is_random_lvl)
            {
                if (Main.current_level.is_random_lvl == false)
                    return;
                // A random level that already has points, and is not in test mode, cannot be
                // opened in the garage.
                if (((Main.current_level.GetCurrentPoints() != 0) && (!Main.current_level.is_random_lvl_test)))
                    return;
            }
            w_garage.Show(false);

            // While the garage tutorial is active, the upgrades tab is opened.
            if (w_garage_tutorial.gameObject.activeSelf)
                ShowUpgrades(true);
            else
                ShowUpgrades(false);
            ShowDecals(false);
        }
    }

    // анимация окна с уровнями
    public IEnumerator AnimateMapPanelSlide(SlideWindow type)
    {
        // Viewport rays at the bottom-right (1,0) and top-right (1,1) corners give world origins.
        // The panel's x is pinned to the right edge plus the border offset, or set to the hide
        // position. The main content is pinned to the top, and the go block to the bottom.
        Ray ray_cam = cam_menu.ViewportPointToRay(new Vector2(1f, 0));
        Ray ray_cam_top = cam_menu.ViewportPointToRay(new Vector2(1f, 1f));

        // The bottom-right ray origin is passed through w_map's TransformPoint before its x is
        // used for the panel.
        Vector3 vector_cam = w_map.transform.TransformPoint(ray_cam.origin);

        float t = 0;

        Transform trans = lvl_panel_tr;
        Vector3 pos = trans.localPosition;
		pos.x = (type == SlideWindow.Show) ? vector_cam.x + lvl_panel_border_point.localPosition.x : lvl_panel_hide_pos.x;
        trans.localPosition = pos;

		Vector3 new_main_block_pos = lvl_panel_main_content.position;
		new_main_block_pos.y = ray_cam_top.origin.y;
        lvl_panel_main_content.position = new_main_block_pos;

        Vector3 new_map_go_pos = lvl_panel_map_go_block.position;
        new_map_go_pos.y = ray_cam.origin.y;
        lvl_panel_map_go_block.position = new_map_go_pos;

        // The replay background is stretched so it reaches 0.7 above the bottom edge: scale =
        // distance to target / current rendered height, applied to the x scale. For example, a
        // bottom at y -2 gives a target of -1.3; a background at y 2 is 3.3 away, and a height of
        // 1.1 gives a scale of 3. The error label then sits 0.35 below the scaled height: 2 - 3.3
        // - 0.35 = -1.65.
        if ((Main.current_level != null) && (Main.current_level.is_playable_with_ghost))
        {
            Renderer ren_replay_bg = lvl_panel_replay_bg.GetComponent<Renderer>();
            float new_replay_y = ray_cam.origin.y + 0.7f;
            float replay_panel_sizeY = ren_replay_bg.bounds.size.y;
            float replay_panel_posY = Mathf.Abs(lvl_panel_replay_bg.position.y - new_replay_y);
            Vector3 new_scale_replay_bg = lvl_panel_replay_bg.localScale;
            float new_scale = replay_panel_posY / replay_panel_sizeY;
            new_scale_replay_bg.x *= new_scale;
            lvl_panel_replay_bg.localScale = new_scale_replay_bg;

            Vector3 new_error_label_2_pos = replay_error_label_2.transform.position;
            new_error_label_2_pos.y = lvl_panel_replay_bg.position.y - (replay_panel_sizeY * new_scale) - 0.35f;
            replay_error_label_2.transform.position = new_error_label_2_pos;
        }

        if ((Main.current_level != null) && (Main.current_level.is_halloween))
        {
            Renderer ren_rating_bg = lvl_panel_halloween_rating_bg.GetComponent<Renderer>();
            // The rating background stops 0.3 above the bottom edge, plus 1.1 more when
            // is_magnet_pumpkins is false. That extra space holds the pack block, which is shown
            // only on Google Play.
            float new_rating_y = ray_cam.origin.y + 0.3f + ((is_magnet_pumpkins) ? 0 : 1.1f);
            float rating_panel_sizeY = ren_rating_bg.bounds.size.y;
            float rating_panel_posY = Mathf.Abs(lvl_panel_halloween_rating_bg.position.y - new_rating_y);
            Vector3 new_scale_rating_bg = lvl_panel_halloween_rating_bg.localScale;
            float new_scale = rating_panel_posY / rating_panel_sizeY;
            new_scale_rating_bg.x *= new_scale;
            lvl_panel_halloween_rating_bg.localScale = new_scale_rating_bg;

            if ((is_magnet_pumpkins == false) && (BridgePHP.sn == SN_PLATFORM.GOOGLE_PLAY))
            {
                lvl_panel_halloween_pack.gameObject.SetActive(true);
                Vector3 new_pack_pos = lvl_panel_halloween_pack.position;
                new_pack_pos.y = ray_cam.origin.y;
                lvl_panel_halloween_pack.position = new_pack_pos;
            }
            else
            {
                lvl_panel_halloween_pack.gameObject.SetActive(false);
            }

            rating_halloween_block.SetActive(false);
            // A cached rating is refilled only while Time.time has not passed its next loading
            // time.
            if ((Main.current_level.halloween_rating != null) && (Time.time <= Main.current_level.halloween_rating_next_time_loading))
            {
                BridgePHP.I.FillHalloweenRating(Main.current_level.halloween_rating, true);
            }
        }

        // The panel is activated only after positioning; a hide request leaves it inactive.
        trans.gameObject.SetActive((type == SlideWindow.Show));

        yield return null;
    }

    /// <summary>
    /// Each frame eases x, y and z from start to end while t advances by deltaTime*speed, so a
    /// speed of 2 takes about half a second. speed must be positive for t to reach 1 and the loop
    /// to end.
    /// </summary>
    public IEnumerator AnimateElement(Transform animate_trans, Vector3 start_pos, Vector3 end_pos, float speed)
    {
        float t = 0;

        Vector3 pos = start_pos;
        animate_trans.localPosition = pos;

        while (t < 1)
        {
            pos.x = Main.easeOutExpo(start_pos.x, end_pos.x, t);
            pos.y = Main.easeOutExpo(start_pos.y, end_pos.y, t);
            pos.z = Main.easeOutExpo(start_pos.z, end_pos.z, t);
            animate_trans.localPosition = pos;

            yield return null;
            t += Time.deltaTime * speed;
        }
        // отсчет точки старта для анимации разекания
        if ((animate_trans.gameObject == upgrades_panel) || (animate_trans.gameObject == decals_panel))
        {
            // For the upgrades and decals panels, the pulse timer restarts once the slide
            // finishes, so item colours begin pulsing from white.
            Main.start_realtime = Time.realtimeSinceStartup;
        }
        // The last eased t was below 1, so the position is snapped exactly onto end_pos.
        animate_trans.localPosition = end_pos;
    }
}
